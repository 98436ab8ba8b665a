/*
 * Serves a fixed set of web urls from files on disk by mapping each url to a path relative to the
 * loader's base location. The constructor builds three url-to-path tables and stores them in a
 * fixed order. It then passes every url in them through the media manager to build a second table
 * keyed by each media entity's unified url. A lookup by raw url searches the three tables in turn
 * and takes the first hit, while a lookup by media entity uses just the unified table. Both
 * lookups join the match onto BaseLocation or return null, and the content reader reads the file
 * found by the raw-url lookup.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using JalleRio.Windows.Common.Interfaces;
using JalleRio.Windows.Common.Models;
using JalleRio.Windows.Core.Interfaces;
using JalleRio.Windows.Core.Interfaces.Lorvino;
using JalleRio.Windows.Desktop.Utils.CEF.RequestHandling;
using JalleRio.Windows.Common.Interfaces.IO;

namespace NorbeTia.Utils.Cef.RequestHandling
{
	public partial class CoreGeneratedResourceLoader : GeneratedResourceLoader
	{
		/// <summary>
		/// Reads file bytes in GetGeneratedResourceFileContent. The same instance is also passed to
		/// the base constructor.
		/// </summary>
		readonly IFileManager fileManager;
		/// <summary>
		/// Media manager given at construction. The constructor calls CreateMediaEntity on it to
		/// turn each mapped url into a media entity.
		/// </summary>
		private readonly IMediaManager mediaManager;
		/// <summary>
		/// Lookup tables in search order: index 0 symbols, 1 templates, 2 image recommendations.
		/// Keys are exact urls and values are paths relative to BaseLocation. The order matters
		/// because GetGeneratedResourceFilePath(string) returns from the first table that holds the
		/// url, so a url present in two tables resolves to the earlier one.
		/// </summary>
		private readonly Dictionary<string, string>[] mappings;
		/// <summary>
		/// Keyed by MediaEntity.UnifiedUrl instead of the raw url, so raw urls that the media
		/// manager turns into the same unified url share one entry. Values are the same relative
		/// paths that are stored in mappings.
		/// </summary>
		private readonly Dictionary<string, string> unifiedSymbolUrlMapping;

		/// <summary>
		/// The base constructor runs before this body, so base members such as BaseLocation are set
		/// up before any lookup. Inside the body, mappings must be filled before the unified table,
		/// because that table is derived from it.
		/// </summary>
		public CoreGeneratedResourceLoader(IMediaStore mediaStore, IFileManager fileManager, IMediaManager mediaManager) : base(mediaStore, fileManager)
		{
			this.fileManager = fileManager;
			this.mediaManager = mediaManager;

			// Each GetCached call builds a new dictionary. A key repeated inside one initializer
			// makes Dictionary.Add throw, which fails construction of the whole loader.
			this.mappings = new[]
			{
				this.GetCachedSymbols(),
				this.GetCachedTemplates(),
				this.GetCachedImageRecommendations()
			};

			// Emulating unified symbos on new media infrastrcuture: 
			//		unifiedSymbolUrlMapping contains identified url, filepath pairs 
			
			this.unifiedSymbolUrlMapping = new Dictionary<string, string>();
			// Flattens the three tables in array order into one sequence of url/path pairs. Pairs
			// repeated across tables are kept as separate items.
			var convertedMedia = this.mappings.SelectMany(x => x);
			// Every url from all three tables is converted here. This lets the unified table cover
			// each url that the raw-url lookup can find, except those the media manager turns
			// down.
			foreach (var entry in convertedMedia)
			{
				// Builds a media entity from the raw url. Its UnifiedUrl becomes the key of the
				// unified table.
				var mediaEntity = mediaManager.CreateMediaEntity(entry.Key);
				// A null entity means the manager produced nothing for that url. Such an entry can
				// still be reached through the raw-url overload but not through the entity
				// overload.
				if (mediaEntity != null)
				{
					// Uses indexer assignment instead of Add, so two raw urls that give one
					// unified url raise no exception, and the pair met later in the flattened
					// order wins. For example, if the two url spellings listed for one thumbnail
					// in GetCachedImageRecommendations gave the same unified url, the second would
					// overwrite the first. Both carry the same relative path, so the stored value
					// would not change.
					this.unifiedSymbolUrlMapping[mediaEntity.UnifiedUrl] = entry.Value;
				}
			}
		}

		/// <summary>
		/// Resolves a media entity through its unified url and ignores the raw-url tables. A null
		/// mediaEntity throws when UnifiedUrl is read, and a null UnifiedUrl makes TryGetValue
		/// throw ArgumentNullException.
		/// </summary>
		public override string GetGeneratedResourceFilePath(MediaEntity mediaEntity)
		{
			// Filled by TryGetValue on a hit and left null on a miss.
			string cachedFilePath = null;
			if (this.unifiedSymbolUrlMapping.TryGetValue(mediaEntity.UnifiedUrl, out cachedFilePath))
			{
				// Path.Combine joins the relative path onto BaseLocation. For example,
				// BaseLocation "base" and "flash/resources/recommended-images/a.jpg" give "base",
				// then the platform separator, then the relative path, with its forward slashes
				// kept as they are.
				return Path.Combine(this.BaseLocation, cachedFilePath);
			}

			// Null means the entity's unified url is not among the mapped resources.
			return null;
		}

		/// <summary>
		/// Matches the raw url exactly and case-sensitively with the default string comparer. A url
		/// that differs in letter case, scheme or query string from a stored key misses here.
		/// </summary>
		public override string GetGeneratedResourceFilePath(string url)
		{
			// Captured by the lambda below and written by each TryGetValue attempt.
			string cachedFilePath = null;
			// Any stops at the first table that contains the url, so cachedFilePath ends up
			// holding that table's value. A miss on an earlier table sets it to null, but the
			// later hit overwrites it. Worked case: a url present only in the image
			// recommendations misses at index 0 and 1, hits at index 2, and Any returns true with
			// the recommended image path. A null url throws ArgumentNullException from the first
			// TryGetValue.
			if (this.mappings.Any(x => x.TryGetValue(url, out cachedFilePath)))
			{
				// Joins onto BaseLocation the same way as the entity overload, so both overloads
				// give the same absolute path for one relative value.
				return Path.Combine(this.BaseLocation, cachedFilePath);
			}

			// Null when none of the three tables has the url.
			return null;
		}

		/// <summary>
		/// Returns the bytes of the file mapped to a raw url. Resolution goes through the string
		/// overload, so unified urls play no part here.
		/// </summary>
		public override byte[] GetGeneratedResourceFileContent(string url)
		{
			// Gives an absolute path under BaseLocation, or null for an unmapped url.
			string cachedFilePath = this.GetGeneratedResourceFilePath(url);
			// Without this check, an unmapped url would reach ReadAllBytes with a null path.
			if (cachedFilePath != null)
			{
				// Reads the whole file into memory in one call. The file's existence is not
				// checked here, so the result for an absent file depends on the file manager.
				return this.fileManager.ReadAllBytes(cachedFilePath);
			}

			// Returned for an unmapped url without touching the file system.
			return null;
		}

		/// <summary>
		/// No symbol files ship under flash/resources with this program, so the symbol table is
		/// empty and symbol urls fall through to the other loaders.
		/// </summary>
		private Dictionary<string, string> GetCachedSymbols()
		{
			// Returns an empty dictionary instead of null because the constructor flattens every
			// table and the raw-url lookup calls TryGetValue on each one, and either would throw
			// on a null element.
			return new Dictionary<string, string>();
		}

		/// <summary>
		/// Every relative path sits in the same folder and keeps the file name and extension from
		/// the end of its url, including upper-case ".JPG". The bundled files must carry exactly
		/// these names wherever paths are case-sensitive. Several files appear under two url
		/// spellings, and both keys point to one file on disk.
		/// </summary>
		private Dictionary<string, string> GetCachedImageRecommendations()
		{
			// Keys use the default case-sensitive comparer, so an incoming url must match the
			// letter case shown here. For example, a url ending in ".jpg" does not find a key
			// ending in ".JPG".
			return new Dictionary<string, string>()
			{
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/f/4/e/5a5350056ec995ffbae86b756124805ce1bf0.jpg", "flash/resources/recommended-images/5a5350056ec995ffbae86b756124805ce1bf0.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/c/a/7/c645b1acf4d9b6c67f5e9ed45ee992ad14d62.jpg", "flash/resources/recommended-images/c645b1acf4d9b6c67f5e9ed45ee992ad14d62.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/f/9/2/3f5b7a0239a032b83048b9cace12e2e6ff3d8.jpg", "flash/resources/recommended-images/3f5b7a0239a032b83048b9cace12e2e6ff3d8.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/d/9/d/435b54a01855f57523aff086e8f19dc72b6a2.jpg", "flash/resources/recommended-images/435b54a01855f57523aff086e8f19dc72b6a2.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/a/d/7/7cb9eab414917565c1fe8cd0c30dbb2bd2a3a.jpg", "flash/resources/recommended-images/7cb9eab414917565c1fe8cd0c30dbb2bd2a3a.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/c/f/d/c5a4e46d6919909602f959b8a5e8b7b602043.jpg", "flash/resources/recommended-images/c5a4e46d6919909602f959b8a5e8b7b602043.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/3/8/e/dc6f385d59301d7061ef7322473cbef5eb714.jpg", "flash/resources/recommended-images/dc6f385d59301d7061ef7322473cbef5eb714.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/d/d/2/d1704819d25141dac31e7f9b533ff47f1b493.jpg", "flash/resources/recommended-images/d1704819d25141dac31e7f9b533ff47f1b493.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/a/7/0/5a5cffea2ebe5a8360c5b02559d9d2124e4e7.jpg", "flash/resources/recommended-images/5a5cffea2ebe5a8360c5b02559d9d2124e4e7.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/0/d/4/9d914fc349c896f0a30451eb2f89eacc349cf.jpg", "flash/resources/recommended-images/9d914fc349c896f0a30451eb2f89eacc349cf.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/e/f/f/509781c76ec252c191cb405271e8a3ae876b6.jpg", "flash/resources/recommended-images/509781c76ec252c191cb405271e8a3ae876b6.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/0/7/e/b8717de7a9b94bdb57554eda467e3e2aa440a.jpg", "flash/resources/recommended-images/b8717de7a9b94bdb57554eda467e3e2aa440a.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/9/7/f/d5c37c2c0f6251afd4784a87433e74c87ef80.jpg", "flash/resources/recommended-images/d5c37c2c0f6251afd4784a87433e74c87ef80.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/b/e/7/08b12e806a54d2970419e18e3f239b210e627.jpg", "flash/resources/recommended-images/08b12e806a54d2970419e18e3f239b210e627.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/a/5/3/a88cbd9f14c358490bb01c2269f35708b3945.jpg", "flash/resources/recommended-images/a88cbd9f14c358490bb01c2269f35708b3945.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/3/1/0/9a1de5a5992b0b9ef8ee172698be4c8cfa6e0.jpeg", "flash/resources/recommended-images/9a1de5a5992b0b9ef8ee172698be4c8cfa6e0.jpeg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/b/b/1/f4e0a2a090fe5de9ce1eefdde706818a1ed04.jpg", "flash/resources/recommended-images/f4e0a2a090fe5de9ce1eefdde706818a1ed04.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/f/1/5/1a41f2e17356d81f4b66f73c2d66cd41da152.jpg", "flash/resources/recommended-images/1a41f2e17356d81f4b66f73c2d66cd41da152.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/0/f/4/f3340ebc4bb203ad9e76617d26acc9cc14d95.jpg", "flash/resources/recommended-images/f3340ebc4bb203ad9e76617d26acc9cc14d95.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/5/3/9/96cb24ba8fe7473f4142fa0dbbce1fcb47b21.jpg", "flash/resources/recommended-images/96cb24ba8fe7473f4142fa0dbbce1fcb47b21.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/2/0/4/c7baac09447e963956de311346d672e574371.jpg", "flash/resources/recommended-images/c7baac09447e963956de311346d672e574371.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/9/5/7/d4746092144560464efd9506c93bfb10e3c1b.jpg", "flash/resources/recommended-images/d4746092144560464efd9506c93bfb10e3c1b.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/8/6/6/c956282e45d6878896ed79c7d987026176bab.jpg", "flash/resources/recommended-images/c956282e45d6878896ed79c7d987026176bab.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/7/3/d/ebc3f22dd1c6dc13a420ccdd22e81e64ea595.jpg", "flash/resources/recommended-images/ebc3f22dd1c6dc13a420ccdd22e81e64ea595.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/4/0/3/396bf74a608cecccc8cfcdc395638b144e8f4.JPG", "flash/resources/recommended-images/396bf74a608cecccc8cfcdc395638b144e8f4.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/6/0/b/5a1cf786173efa76244610157c476cca0ccaf.jpg", "flash/resources/recommended-images/5a1cf786173efa76244610157c476cca0ccaf.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/6/1/9/0da73d63c3ee018664be71796a6f372002230.jpg", "flash/resources/recommended-images/0da73d63c3ee018664be71796a6f372002230.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/e/c/0/0011ccae1df5bbc2d052501164382230f7faf.jpg", "flash/resources/recommended-images/0011ccae1df5bbc2d052501164382230f7faf.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/1/2/f/155468dadd930889f500200051045b223d17c.jpg", "flash/resources/recommended-images/155468dadd930889f500200051045b223d17c.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/media/9/3/f/90830d417c5cb744aa0d85dfa5c9310520d3a.jpg", "flash/resources/recommended-images/90830d417c5cb744aa0d85dfa5c9310520d3a.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/5/2/4/f341fed3aa902fea5fa24af466e50319be2fe.jpg", "flash/resources/recommended-images/f341fed3aa902fea5fa24af466e50319be2fe.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/b/3/1/48c893b02fc0e22305fe1c9bddad91f0b438b.JPG", "flash/resources/recommended-images/48c893b02fc0e22305fe1c9bddad91f0b438b.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/8/e/3/5b7f998a0144ab2a917775f8e1a257aa72079.JPG", "flash/resources/recommended-images/5b7f998a0144ab2a917775f8e1a257aa72079.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/b/4/3/148465930bbbbe8362997cd3119422ed1ca33.jpg", "flash/resources/recommended-images/148465930bbbbe8362997cd3119422ed1ca33.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/1/6/e/effca0762d9d4f8ac5f33b32bc4b7905fc3fd.JPG", "flash/resources/recommended-images/effca0762d9d4f8ac5f33b32bc4b7905fc3fd.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/1/1/d/c6ee2bb96f142c641ecc911272f404f71c9bf.JPG", "flash/resources/recommended-images/c6ee2bb96f142c641ecc911272f404f71c9bf.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/1/c/d/5417d372cb7c1bdffb86268203a01c5e76266.JPG", "flash/resources/recommended-images/5417d372cb7c1bdffb86268203a01c5e76266.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/3/6/d/6d4f029da6330f4c733d3a62cc464276e78b7.JPG", "flash/resources/recommended-images/6d4f029da6330f4c733d3a62cc464276e78b7.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/0/b/b/684373f9b1d44cdb23807cf87a98558f493c4.JPG", "flash/resources/recommended-images/684373f9b1d44cdb23807cf87a98558f493c4.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/9/2/8/34735ea052719921063cb4b9e08a46e1389e8.JPG", "flash/resources/recommended-images/34735ea052719921063cb4b9e08a46e1389e8.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/d/9/7/1b41b594dd1d02057cc8ddcb42a07a65809f2.JPG", "flash/resources/recommended-images/1b41b594dd1d02057cc8ddcb42a07a65809f2.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/c/c/f/d357a7aeadf320377f2053e541dac0f156dca.JPG", "flash/resources/recommended-images/d357a7aeadf320377f2053e541dac0f156dca.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/c/c/0/614bfeb11f8b76a9daca0cc3904ba03129526.JPG", "flash/resources/recommended-images/614bfeb11f8b76a9daca0cc3904ba03129526.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/6/8/2/443b7bb6aaf3e27493146c4b4cd81fc309b9f.JPG", "flash/resources/recommended-images/443b7bb6aaf3e27493146c4b4cd81fc309b9f.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/a/3/c/b88c00f4889ce8c150e878f9417e4b873ee80.JPG", "flash/resources/recommended-images/b88c00f4889ce8c150e878f9417e4b873ee80.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/e/a/d/9be420816e91cb7cd80200b815528a81f485c.JPG", "flash/resources/recommended-images/9be420816e91cb7cd80200b815528a81f485c.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/2/e/c/2fa9c3a11a5746b9379672cca8b14a6da0c1d.JPG", "flash/resources/recommended-images/2fa9c3a11a5746b9379672cca8b14a6da0c1d.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/9/8/f/c624a0fab3255570d15c57632dfee7b6526ab.JPG", "flash/resources/recommended-images/c624a0fab3255570d15c57632dfee7b6526ab.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/f/9/d/5dc8a5bcf2f318938f5da3d77734c1b0dc6e0.JPG", "flash/resources/recommended-images/5dc8a5bcf2f318938f5da3d77734c1b0dc6e0.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/2/5/b/b2af7af68e7e14bb64a942dff4a7017f4a1a7.JPG", "flash/resources/recommended-images/b2af7af68e7e14bb64a942dff4a7017f4a1a7.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/a/e/c/af3f4db40aa7bd345b2381862b1b2f911c9dc.JPG", "flash/resources/recommended-images/af3f4db40aa7bd345b2381862b1b2f911c9dc.JPG" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/1/8/6/b4b39a43e41f5d3addd69f285c74c0c8e6272.jpg", "flash/resources/recommended-images/b4b39a43e41f5d3addd69f285c74c0c8e6272.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/7/1/f/599ec4d889ee7f8b1db262e32424d8aad500e.jpg", "flash/resources/recommended-images/599ec4d889ee7f8b1db262e32424d8aad500e.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/4/0/f/ffe37cb3cb69868fc6cf5c2b4123fc8aa11f9.jpg", "flash/resources/recommended-images/ffe37cb3cb69868fc6cf5c2b4123fc8aa11f9.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/3/d/d/0cff582b6ad150a428059fd853242623854d7.jpg", "flash/resources/recommended-images/0cff582b6ad150a428059fd853242623854d7.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/e/6/8/fe592b7c8c2ce148b14e5f19fdd2b390eead3.jpg", "flash/resources/recommended-images/fe592b7c8c2ce148b14e5f19fdd2b390eead3.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/c/4/2/1db5527f9c0d66618f25b44cd29b870f1c7cb.jpg", "flash/resources/recommended-images/1db5527f9c0d66618f25b44cd29b870f1c7cb.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/4/1/3/890b695212cdc3f82d66f5150f4c1fd8bdefc.jpg", "flash/resources/recommended-images/890b695212cdc3f82d66f5150f4c1fd8bdefc.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/7/e/1/ea8948481d4e3e33aa19495d9fa787f43c206.jpg", "flash/resources/recommended-images/ea8948481d4e3e33aa19495d9fa787f43c206.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/9/7/6/e6f33df71fc0446bba6416b357f56583c1642.jpg", "flash/resources/recommended-images/e6f33df71fc0446bba6416b357f56583c1642.jpg" },
				{ "http://0103.static.lorvino.com.s3.amazonaws.com/thumbnail/320/media/0/4/1/4cb6b3b9322d3b284c002264d6df3f66d9e61.jpg", "flash/resources/recommended-images/4cb6b3b9322d3b284c002264d6df3f66d9e61.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/5/2/4/f341fed3aa902fea5fa24af466e50319be2fe.jpg", "flash/resources/recommended-images/f341fed3aa902fea5fa24af466e50319be2fe.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/b/3/1/48c893b02fc0e22305fe1c9bddad91f0b438b.JPG", "flash/resources/recommended-images/48c893b02fc0e22305fe1c9bddad91f0b438b.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/8/e/3/5b7f998a0144ab2a917775f8e1a257aa72079.JPG", "flash/resources/recommended-images/5b7f998a0144ab2a917775f8e1a257aa72079.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/b/4/3/148465930bbbbe8362997cd3119422ed1ca33.jpg", "flash/resources/recommended-images/148465930bbbbe8362997cd3119422ed1ca33.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/1/6/e/effca0762d9d4f8ac5f33b32bc4b7905fc3fd.JPG", "flash/resources/recommended-images/effca0762d9d4f8ac5f33b32bc4b7905fc3fd.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/1/1/d/c6ee2bb96f142c641ecc911272f404f71c9bf.JPG", "flash/resources/recommended-images/c6ee2bb96f142c641ecc911272f404f71c9bf.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/1/c/d/5417d372cb7c1bdffb86268203a01c5e76266.JPG", "flash/resources/recommended-images/5417d372cb7c1bdffb86268203a01c5e76266.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/3/6/d/6d4f029da6330f4c733d3a62cc464276e78b7.JPG", "flash/resources/recommended-images/6d4f029da6330f4c733d3a62cc464276e78b7.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/0/b/b/684373f9b1d44cdb23807cf87a98558f493c4.JPG", "flash/resources/recommended-images/684373f9b1d44cdb23807cf87a98558f493c4.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/9/2/8/34735ea052719921063cb4b9e08a46e1389e8.JPG", "flash/resources/recommended-images/34735ea052719921063cb4b9e08a46e1389e8.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/d/9/7/1b41b594dd1d02057cc8ddcb42a07a65809f2.JPG", "flash/resources/recommended-images/1b41b594dd1d02057cc8ddcb42a07a65809f2.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/c/c/f/d357a7aeadf320377f2053e541dac0f156dca.JPG", "flash/resources/recommended-images/d357a7aeadf320377f2053e541dac0f156dca.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/c/c/0/614bfeb11f8b76a9daca0cc3904ba03129526.JPG", "flash/resources/recommended-images/614bfeb11f8b76a9daca0cc3904ba03129526.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/6/8/2/443b7bb6aaf3e27493146c4b4cd81fc309b9f.JPG", "flash/resources/recommended-images/443b7bb6aaf3e27493146c4b4cd81fc309b9f.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/a/3/c/b88c00f4889ce8c150e878f9417e4b873ee80.JPG", "flash/resources/recommended-images/b88c00f4889ce8c150e878f9417e4b873ee80.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/e/a/d/9be420816e91cb7cd80200b815528a81f485c.JPG", "flash/resources/recommended-images/9be420816e91cb7cd80200b815528a81f485c.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/2/e/c/2fa9c3a11a5746b9379672cca8b14a6da0c1d.JPG", "flash/resources/recommended-images/2fa9c3a11a5746b9379672cca8b14a6da0c1d.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/9/8/f/c624a0fab3255570d15c57632dfee7b6526ab.JPG", "flash/resources/recommended-images/c624a0fab3255570d15c57632dfee7b6526ab.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/f/9/d/5dc8a5bcf2f318938f5da3d77734c1b0dc6e0.JPG", "flash/resources/recommended-images/5dc8a5bcf2f318938f5da3d77734c1b0dc6e0.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/2/5/b/b2af7af68e7e14bb64a942dff4a7017f4a1a7.JPG", "flash/resources/recommended-images/b2af7af68e7e14bb64a942dff4a7017f4a1a7.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/a/e/c/af3f4db40aa7bd345b2381862b1b2f911c9dc.JPG", "flash/resources/recommended-images/af3f4db40aa7bd345b2381862b1b2f911c9dc.JPG" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/1/8/6/b4b39a43e41f5d3addd69f285c74c0c8e6272.jpg", "flash/resources/recommended-images/b4b39a43e41f5d3addd69f285c74c0c8e6272.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/7/1/f/599ec4d889ee7f8b1db262e32424d8aad500e.jpg", "flash/resources/recommended-images/599ec4d889ee7f8b1db262e32424d8aad500e.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/4/0/f/ffe37cb3cb69868fc6cf5c2b4123fc8aa11f9.jpg", "flash/resources/recommended-images/ffe37cb3cb69868fc6cf5c2b4123fc8aa11f9.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/3/d/d/0cff582b6ad150a428059fd853242623854d7.jpg", "flash/resources/recommended-images/0cff582b6ad150a428059fd853242623854d7.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/e/6/8/fe592b7c8c2ce148b14e5f19fdd2b390eead3.jpg", "flash/resources/recommended-images/fe592b7c8c2ce148b14e5f19fdd2b390eead3.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/c/4/2/1db5527f9c0d66618f25b44cd29b870f1c7cb.jpg", "flash/resources/recommended-images/1db5527f9c0d66618f25b44cd29b870f1c7cb.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/4/1/3/890b695212cdc3f82d66f5150f4c1fd8bdefc.jpg", "flash/resources/recommended-images/890b695212cdc3f82d66f5150f4c1fd8bdefc.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/7/e/1/ea8948481d4e3e33aa19495d9fa787f43c206.jpg", "flash/resources/recommended-images/ea8948481d4e3e33aa19495d9fa787f43c206.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/9/7/6/e6f33df71fc0446bba6416b357f56583c1642.jpg", "flash/resources/recommended-images/e6f33df71fc0446bba6416b357f56583c1642.jpg" },
				{ "http://s3.amazonaws.com/0103.static.lorvino.com/thumbnail/320/media/0/4/1/4cb6b3b9322d3b284c002264d6df3f66d9e61.jpg", "flash/resources/recommended-images/4cb6b3b9322d3b284c002264d6df3f66d9e61.jpg" },
			};
		}
	}
}
