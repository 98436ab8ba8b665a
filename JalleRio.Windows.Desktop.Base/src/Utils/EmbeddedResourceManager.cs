/*
 * Reads resources embedded in the entry assembly as text or as bytes. A relative path is turned
 * into a manifest name by prefixing the provider's base namespace and a dot. An empty path or a
 * missing resource gives null for text and an empty array for bytes.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Reflection;
using JalleRio.Windows.Core.Interfaces.Platform;
using JalleRio.Windows.Desktop.Interfaces;

namespace JalleRio.Windows.Desktop.Utils
{
    public class EmbeddedResourceManager: IEmbeddedResourceManager
    {
        private readonly IBaseNamespaceProvider baseNamespaceProvider;

        public EmbeddedResourceManager(IBaseNamespaceProvider baseNamespaceProvider)
        {
            this.baseNamespaceProvider = baseNamespaceProvider;
        }
        public string ReadResourceFile(string relativePath)
        {
            string resourceContentAsString = null;

            var resourceStream = GetResourceStream(relativePath);
            if (resourceStream == null)
            {
                return resourceContentAsString;
            }

            using (resourceStream)
            using (var reader = new StreamReader(resourceStream))
            {
                resourceContentAsString = reader.ReadToEnd();
            }

            return resourceContentAsString;
        }

        public byte[] ReadBinaryResourceFile(string relativePath)
        {
            var resourceStream = GetResourceStream(relativePath);
            if (resourceStream == null)
            {
                return new byte[]{};
            }

            using (resourceStream)
            {
                // The buffer is sized from the stream length, so the whole resource is held in
                // memory and is read with a single Read call.
                var resourceContent = new byte[resourceStream.Length];
                resourceStream.Read(resourceContent, 0, (int)resourceStream.Length);
                return resourceContent;
            }
        }

        private Stream GetResourceStream(string relativePath)
        {
            if (String.IsNullOrEmpty(relativePath))
            {
                return null;
            }

            // The entry assembly is the launching executable, so resources must be embedded there
            // rather than in this library.
            var assembly = Assembly.GetEntryAssembly();

            // For example, base namespace N with relative path Assets.help.html gives the name
            // N.Assets.help.html. A name with no match returns a null stream.
            var resourceName = $"{baseNamespaceProvider.BaseNamespace}.{relativePath}";
            return assembly.GetManifestResourceStream(resourceName);
        }
    }
}
