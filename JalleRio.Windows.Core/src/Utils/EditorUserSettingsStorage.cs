/*
 * Keeps the editor's per-user boolean settings in memory, backed by a JSON file in UserFolder,
 * with the server used when no file exists. Reads go to memory first, then the file, then the
 * server, and a server download is also saved to the file. The authentication stream resets this
 * shared state: logout drops the cached settings, and login points UserFolder at the user's
 * content path.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json.Linq;
using JalleRio.Windows.Common.Constants;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models.ServiceRequestResults;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Core.Interfaces;

namespace JalleRio.Windows.Core.Utils
{
	[PartCreationPolicy(CreationPolicy.Shared)]
	public class EditorUserSettingsStorage : IEditorUserSettingsStorage
	{
		private readonly IFileManager fileManager;
		private readonly IUserSettingsService userSettingsService;
		private readonly ISerializationHelper serializationHelper;
		private readonly IUserStoragePathProvider userStoragePathProvider;
		private EditorUserSettings userSettings;

		public virtual string UserFolder { get; set; }

		public EditorUserSettingsStorage(IFileManager fileManager, IUserSettingsService userSettingsService,
			ISerializationHelper serializationHelper, IUserStoragePathProvider userStoragePathProvider,
			IUserAuthenticator userAuthenticator)
		{
			this.fileManager = fileManager;
			this.userSettingsService = userSettingsService;
			this.serializationHelper = serializationHelper;
			this.userStoragePathProvider = userStoragePathProvider;

			userAuthenticator.AuthenticationResultCachedStream.Subscribe(authenticationResult =>
			{
				if (authenticationResult.AuthenticationEvent == AuthenticationEvent.UserLoggedOut)
				{
					userSettings = null;
				}

				if (authenticationResult.AuthenticationEvent == AuthenticationEvent.UserLoggedIn)
				{
					UserFolder = userStoragePathProvider.GetPrezisContentPath();
				}
			});
		}

		public virtual string UserSettingsFileName => "editorsettings.json";

		public async Task<bool> ChangeUserSettingAsync(string key, bool value, bool saveToServer)
		{
			// With saveToServer set, a failed server write returns false before anything local
			// changes; without it, the change is stored only locally.
			if (saveToServer && !await userSettingsService.SetEditorUserSettingAsync(key, value))
			{
				return false;
			}

			// Loads the settings first so the file written below keeps every other setting instead
			// of holding only this key; if nothing can be loaded, an empty object is used.
			if (userSettings == null)
			{
				await GetUserSettingsAsync();

				if (userSettings == null)
				{
					userSettings = new EditorUserSettings();
				}
			}

			if (userSettings.BoolSettings == null)
			{
				userSettings.BoolSettings = new Dictionary<string, bool>();
			}
			userSettings.BoolSettings[key] = value;

			var jsonData = serializationHelper.Serialize(userSettings);

			// The cache already holds the new value here, so an empty serialization returns false
			// but leaves the change in memory.
			if (string.IsNullOrEmpty(jsonData))
			{
				return false;
			}

			return await fileManager.WriteTextFileAsync(UserFolder, UserSettingsFileName, jsonData);
		}

		public virtual async Task<bool?> GetSettingValueAsync(string key)
		{
			if (userSettings == null)
			{
				await GetUserSettingsAsync();
			}

			// Null means either that no settings could be loaded or that the key is absent.
			return userSettings != null ? GetFlagFromDictionary(userSettings.BoolSettings, key) : null;
		}

		/// <summary>
		/// Reads straight from the server and leaves both the cache and the local file untouched.
		/// </summary>
		public virtual async Task<bool?> GetSettingValueOnServerAsync(string key)
		{
			var json = await userSettingsService.GetEditorUserSettingsAsync();
			var settings = serializationHelper.Deserialize<EditorUserSettings>(json);

			return GetFlagFromDictionary(settings?.BoolSettings, key);
		}

		public virtual async Task<string> GetUserSettingsAsync()
		{
			// Cached settings are serialized and then parsed back, so callers get JSON whether the
			// source is memory, the file or the server.
			var settingsFileContent = userSettings != null ? serializationHelper.Serialize(userSettings) : await ReadUserSettingsFromFileOrFromServerAsync();

			if (!string.IsNullOrEmpty(settingsFileContent))
			{
				userSettings = serializationHelper.Deserialize<EditorUserSettings>(settingsFileContent);
			}

			return settingsFileContent;
		}

		public virtual async Task<string> ReadUserSettingsFromFileOrFromServerAsync()
		{
			// An existing local file takes priority, so server-side changes are not picked up
			// while the file is present.
			if (fileManager.FileExists(UserFolder, UserSettingsFileName))
			{
				return fileManager.ReadTextFile(Path.Combine(UserFolder, UserSettingsFileName));
			}

			return await DownloadUserSettingsFromServerAsync();
		}

		public virtual async Task<string> DownloadUserSettingsFromServerAsync()
		{
			var settingsFileContent = await userSettingsService.GetEditorUserSettingsAsync();

			if (!string.IsNullOrEmpty(settingsFileContent))
			{
				// Only non-empty content is written to disk, and the result of the write is not
				// checked.
				await fileManager.WriteTextFileAsync(UserFolder, UserSettingsFileName, settingsFileContent);
			}

			return settingsFileContent;
		}

		private bool? GetFlagFromDictionary(Dictionary<string, bool> dictionary, string key)
		{
			if (dictionary == null)
			{
				return null;
			}

			if (dictionary.ContainsKey(key))
			{
				return dictionary[key];
			}

			return null;
		}
	}

}
