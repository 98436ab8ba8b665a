/*
 * Gathers the working paths and intermediate results for building a portable package. The
 * constructor derives a content folder inside the given temporary directory, then a data folder
 * chosen by the target platform, then the XML path inside that folder. ConvertedLorvinoXml and
 * LorvinoInfo stay settable so later steps can fill them in.
 */
#region

using System;
using System.IO;
using JalleRio.Windows.Core.Interfaces.IO;
using JalleRio.Windows.Core.Models;
using JalleRio.Windows.Common.Interfaces.IO;
using JalleRio.Windows.Core.Models.Enums;

#endregion

namespace JalleRio.Windows.Desktop.Utils.IO
{
    public class PortableFileCreationState
    {
        /// <summary>
        /// Leaves every property null; because the properties are virtual, a derived type can
        /// supply its own values instead.
        /// </summary>
        protected PortableFileCreationState()
        {
        }

        public PortableFileCreationState(
            PortableCreationArgs portableCreationArgs,
            ITemporaryDirectory temporaryDirectory
        )
        {
            this.CreationArgs = portableCreationArgs;
            this.TemporaryDirectory = temporaryDirectory;
            this.ContentFolder = Path.Combine(path1: temporaryDirectory.Path, path2: "temp_contents");
            // CreationArgs and ContentFolder must be assigned before GetLorvinoDataFolder runs,
            // because it reads both. With temporary path C:\T and a Win target, the XML path
            // becomes C:\T\temp_contents\contents.portable\lorvino.xml.
            this.LorvinoDataFolder = this.GetLorvinoDataFolder();
            this.TargetLorvinoXmlFilePath = Path.Combine(path1: this.LorvinoDataFolder, path2: "lorvino.xml");
        }

        public virtual PortableCreationArgs CreationArgs { get; }

        public virtual ITemporaryDirectory TemporaryDirectory { get; }

        public virtual string ContentFolder { get; }

        public virtual string LorvinoDataFolder { get; }

        public virtual string TargetLorvinoXmlFilePath { get; }

        public virtual string ConvertedLorvinoXml { get; set; }

        public virtual PortableLorvinoInfo LorvinoInfo { get; set; }

        private string GetLorvinoDataFolder()
        {
            string contentsFolderName;

            switch (this.CreationArgs.CurrentPortableTargetType)
            {
                case PortableTargetType.Win:
                    contentsFolderName = "contents.portable";
                    break;
                case PortableTargetType.Mac:
                    contentsFolderName = "Portable Lorvino\\Lorvino.portable-v401";
                    break;
                default:
                    // Any target value other than Win or Mac throws here, so the object is never
                    // constructed.
                    throw new ArgumentOutOfRangeException(paramName: nameof(this.CreationArgs.CurrentPortableTargetType),
                        actualValue: this.CreationArgs.CurrentPortableTargetType, message: null);
            }

            return Path.Combine(path1: this.ContentFolder, path2: contentsFolderName);
        }
    }
}
