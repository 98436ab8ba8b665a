using System;
using System.IO;
using System.Threading.Tasks;
using Caliburn.Micro;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Common.Interfaces.Platform;
using JalleRio.Windows.Common.Logging.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Common.Services.Interfaces;
using JalleRio.Windows.Common.Services.Models;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Core.Models.Lorvino;
using JalleRio.Windows.Desktop.Utils.Offline;
using JalleRio.Windows.Services.Fluent;
using JalleRio.Windows.Tests.Services;
using JalleRio.Windows.Tests.Start;
using Moq;

namespace JalleRio.Windows.Tests.Core
{
    /// <summary>
    /// The program's container (Start/ProgramContainer) with its storage root, which the program reads
    /// from the registry, in a temporary folder and the web API stand-in at the end of its request
    /// pipeline; a user is set and the connection is up. The store is the program's own.
    /// </summary>
    internal sealed class CoreEnvironment : IDisposable
    {
        /// <summary>
        /// Unique per instance through a GUID in "N" form (32 hex digits, no hyphens). Nothing here
        /// creates the folder, so `Dispose` deletes it only if the code under test did.
        /// </summary>
        public readonly string Root = Path.Combine(Path.GetTempPath(), "core-tests-" + Guid.NewGuid().ToString("N"));
        public readonly SimpleContainer Container;
        public readonly IPreferencesDataStorage Preferences;
        public readonly IUserStoragePathProvider Paths;
        public readonly IProductCapabilities Capabilities;
        public readonly IConnectionHealthChecker Connection;
        public readonly IFileManager Files;
        public readonly IStructuredLogging Logging;
        public readonly ISerializationHelper Serialization;
        public readonly IKeyGenerator Keys;
        public readonly ILorvinoDescriptorFactory DescriptorFactory;
        public readonly ILorvinoStore Store;

        /// <param name="first">Registrations that stand over the program's.</param>
        public CoreEnvironment(Action<SimpleContainer> first = null)
        {
            // Moq's LINQ form: only a read of the `UserStorageRootFolder` key is set up to return
            // `Root`; any other call on the registry gets Moq's defaults.
            var registry = Mock.Of<IRegistryStorage>(r => r.TryReadPerGlobalStringValue(RegistryStringStorageKeys.UserStorageRootFolder) == Root);
            Container = ProgramContainer.Fill(c =>
            {
                // The caller's registrations run first, ahead of the registry and request factory
                // registrations below.
                first?.Invoke(c);
                c.RegisterInstance(typeof(IRegistryStorage), null, registry);
                c.Singleton<IFluentRequestFactory, StandInRequestFactory>();
            });
            Preferences = Container.GetInstance<IPreferencesDataStorage>();
            // Only `UserId` is filled in; the account carries no session until `SignInAsync`
            // stores one.
            Preferences.UserAccount = new UserAccount { UserId = new UserId("user") };
            // The concrete checker is used to feed it results directly instead of waiting for real
            // health checks.
            var connection = (ConnectionHealthChecker)Container.GetInstance<IConnectionHealthChecker>();
            // Two successful results in a row are reported; `EditorTests.GoOnline` does the same
            // to bring the connection up.
            connection.ProcessConnectionResult(true);
            connection.ProcessConnectionResult(true);
            Connection = connection;
            Paths = Container.GetInstance<IUserStoragePathProvider>();
            Capabilities = Container.GetInstance<IProductCapabilities>();
            Files = Container.GetInstance<IFileManager>();
            Logging = Container.GetInstance<IStructuredLogging>();
            Serialization = Container.GetInstance<ISerializationHelper>();
            Keys = Container.GetInstance<IKeyGenerator>();
            DescriptorFactory = Container.GetInstance<ILorvinoDescriptorFactory>();
            Store = Container.GetInstance<ILorvinoStore>();
        }

        /// <summary>
        /// Comes from the program's path provider, so the folder lies under `Root` for the given
        /// `lid`.
        /// </summary>
        public string FolderOf(Lid lid) => Paths.GetLorvinoFilesRootPath(lid);

        /// <summary>Writes a presentation folder as the program leaves it: the descriptor and, if given, its XML.</summary>
        public void WritePresentation(LorvinoDescriptor descriptor, string xml)
        {
            var folder = FolderOf(descriptor.Lid);
            Directory.CreateDirectory(folder);
            // The descriptor goes through the program's own serialization helper into a file named
            // "prezidescriptor". The XML file is named after the lid, so lid "deck" gives
            // "deck.xml".
            File.WriteAllText(Path.Combine(folder, "prezidescriptor"), Serialization.Serialize(descriptor));
            if (xml != null)
                File.WriteAllText(Path.Combine(folder, descriptor.Lid.Value + ".xml"), xml);
        }

        /// <summary>
        /// A descriptor with an `Oid`, edit rights, hidden privacy, schema version "1" and a fresh
        /// `LorvinoState`.
        /// </summary>
        public LorvinoDescriptor SyncedDescriptor(string lid, string oid, string title) => new LorvinoDescriptor
        {
            Lid = Lid.Create(lid), Oid = new Oid(oid), Title = title, SchemaVersion = "1", CanEdit = true,
            PrivacyLevel = DesktopPrivacyLevel.Hidden, LorvinoState = new LorvinoState()
        };

        /// <summary>Signs the user in at the web API stand-in through the program's user service.</summary>
        public async Task<WebApiStandIn> SignInAsync()
        {
            // The cast holds because the constructor registered `StandInRequestFactory` as a
            // singleton, so this is the same server the program's requests reach.
            var server = ((StandInRequestFactory)Container.GetInstance<IFluentRequestFactory>()).Server;
            // The account has to exist on the server before the login below, or the credentials
            // would not match.
            server.Accounts.Add(new WebApiStandIn.Account { Id = 42, UserName = "user", Password = "secret" });
            // The session returned by the program's login is kept in the preferences, where the
            // rest of the program reads it.
            Preferences.SessionData = await Container.GetInstance<IUserService>().LoginWithUserNameAndPasswordAsync("user", "secret");
            return server;
        }

        public void Dispose()
        {
            // Recursive delete, guarded because `Root` may never have been created.
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }
    }
}
