  /*
   * Reads which media a portable export contains by calling a native engine export on a worker
   * thread and copying its unmanaged results into managed objects. PerformGetAssetsInfoAsync fills
   * a PortableAssetsInfo struct, or yields null when the native call returns false.
   * GetLorvinoInfoAsync then walks the unmanaged array of PortableAssetInfo entries and copies
   * each path and URL into managed strings. It releases the native buffers with FreeCoTaskMem and
   * wraps the result in a PortableLorvinoInfo; any exception along the way becomes a null result.
   */
  using System;
  using System.Runtime.InteropServices;
  using System.Threading.Tasks;
  using JalleRio.Windows.Core.Interfaces.IO;
  using JalleRio.Windows.Core.Interfaces.Lorvino;

namespace JalleRio.Windows.Desktop.Utils.IO
{
    public class PortableUtility : IPortableUtility
    {
        protected const string PortableUtilityDllPath = "Engine\\Lorvino.NativeEngine.Portable.Utility.dll";
        private readonly ILorvinoStore lorvinoStore;

        /// <summary>
        /// Uses Cdecl with Unicode strings, so the path reaches native code as UTF-16, and the
        /// native side fills the struct passed by reference.
        /// </summary>
        [DllImport(PortableUtilityDllPath, EntryPoint = "InvokePortable_GetAssetsInfo", CallingConvention = CallingConvention.Cdecl, CharSet = CharSet.Unicode)]
        private static extern bool InvokePortable_GetAssetsInfo(string path, ref PortableAssetsInfo assetPaths);

        public PortableUtility(ILorvinoStore lorvinoStore)
        {
            this.lorvinoStore = lorvinoStore;
        }

        public async Task<PortableLorvinoInfo> GetLorvinoInfoAsync(string exportedLorvinoXmlFilePath)
        {
            try
            {
                PortableAssetsInfo? assetsInfo = await this.PerformGetAssetsInfoAsync(lorvinoXmlPath: exportedLorvinoXmlFilePath);
                if (!assetsInfo.HasValue)
                {
                    return null;
                }

                // The array is walked by pointer arithmetic: entry n sits at AssetsInfo plus n
                // times this size. The managed struct layout must therefore match the native one
                // field for field.
                var assetInformationStructSize = Marshal.SizeOf(t: typeof(PortableAssetInfo));
                // A count of zero gives an empty array; the loop is skipped, but the array pointer
                // is still freed below.
                var assetInfoCount = (ulong)assetsInfo.Value.AssetInfoCount;
                var assets = new AssetInfo[assetInfoCount];
                var assetInfoPointer = assetsInfo.Value.AssetsInfo;

                for (ulong i = 0; i < assetInfoCount; i++)
                {
                    var assetInfo = (PortableAssetInfo)(Marshal.PtrToStructure(ptr: assetInfoPointer, structureType: typeof(PortableAssetInfo)));
                    assets[i] = new AssetInfo();
                    assets[i].Path = Marshal.PtrToStringUni(ptr: assetInfo.Path);
                    assets[i].Url = Marshal.PtrToStringAnsi(ptr: assetInfo.Url);
                    assets[i].AssetType = assetInfo.AssetType;

                    // Each string is freed right after it is copied, and the array itself after
                    // the loop, so none of these pointers may be read again.
                    Marshal.FreeCoTaskMem(ptr: assetInfo.Path);
                    Marshal.FreeCoTaskMem(ptr: assetInfo.Url);

                    assetInfoPointer += assetInformationStructSize;
                }

                Marshal.FreeCoTaskMem(ptr: assetsInfo.Value.AssetsInfo);

                return new PortableLorvinoInfo
                {
                    HasVoiceOver = assetsInfo.Value.HasVoiceOver,
                    HasBackgroundSound = assetsInfo.Value.HasBackgroundSound,
                    HasVideos = assetsInfo.Value.HasVideos,
                    AssetsInfo = assets
                };
            }
            catch
            {
                // Failures such as a missing DLL or a marshalling error are swallowed here.
                // Callers therefore get the same null as when the native call reports no result.
                return null;
            }
        }

        public virtual Task<PortableAssetsInfo?> PerformGetAssetsInfoAsync(string lorvinoXmlPath)
        {
            return Task.Run<PortableAssetsInfo?>(function: delegate
            {
                var assetsInfo = new PortableAssetsInfo();
                return PortableUtility.InvokePortable_GetAssetsInfo(path: lorvinoXmlPath, assetPaths: ref assetsInfo) ? assetsInfo : (PortableAssetsInfo?)null;
            });
        }

        public struct PortableAssetInfo
        {
            public IntPtr Path;

            public IntPtr Url;

            public PortableAssetType AssetType;
        }

        public struct PortableAssetsInfo
        {
            /// <summary>
            /// These flags are marshalled as 4-byte Win32 BOOL values, not single bytes.
            /// </summary>
            [MarshalAs(unmanagedType: UnmanagedType.Bool)]
            public bool HasVoiceOver;

            [MarshalAs(unmanagedType: UnmanagedType.Bool)]
            public bool HasBackgroundSound;

            [MarshalAs(unmanagedType: UnmanagedType.Bool)]
            public bool HasVideos;

            public UIntPtr AssetInfoCount;

            public IntPtr AssetsInfo;
        }
    }
}
