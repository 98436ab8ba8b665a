using System.Xml;
using NorbeTia.Interfaces;
using NorbeTia.Models.Update;
using JalleRio.Windows.Desktop.Utils;

namespace NorbeTia.Utils.Update
{
    public class AppCastParser : IAppCastParser
    {
        public AppCastParser()
        {
        }

        /// <summary>
        /// Parses the appcast content to <see cref="AppCast"/> instance.
        /// </summary>
        /// <param name="appCastContent">string that contains the content of the appcast.</param>
        /// <returns>The created instance of AppCast made from the parameter string.</returns>
        public AppCast Parse(string appCastContent, System.Version installedVersion)
        {
            if (appCastContent == null) return null;
            XmlDocument xmlDocument = new XmlDocument();
            // Disabling the resolver stops external entities and DTDs in the feed from being
            // fetched.
            xmlDocument.XmlResolver = null;
            xmlDocument.LoadXmlContent(appCastContent);
            return GetUpdateAppCastInfoFromXml(xmlDocument, installedVersion);
        }

        /// <summary>
        /// Parses an AppCast object from an appcast XML node.
        /// </summary>
        /// <param name="appCastXmlDocument">The XML document of the AppCast.</param>
        /// <returns>The <see cref="AppCast"/> instance.</returns>
        public virtual AppCast GetUpdateAppCastInfoFromXml(XmlDocument appCastXmlDocument, System.Version installedVersion)
        {
            AppCast appCast = new AppCast();
            // Throws when the version node is missing or not a valid version string, so a
            // malformed feed yields no AppCast.
            appCast.UpdateVersion = new System.Version(GetNodeValue(appCastXmlDocument, "version"));

            // A major or minor increase needs the full installer; a build or revision change uses
            // the updater package.
            bool necessaryMajorUpgrade = IsMajorUpgradeRequired(installedVersion, appCast.UpdateVersion);
            appCast.ChangelogUrl = GetNodeValue(appCastXmlDocument, necessaryMajorUpgrade ? 
                "fullchangelog" : "updaterchangelog");

            appCast.DownloadUrl = GetNodeValue(appCastXmlDocument, 
                necessaryMajorUpgrade ? "fullurl" : "updaterurl");

            appCast.CheckSum = GetNodeValue(appCastXmlDocument, 
                necessaryMajorUpgrade ? "fullchecksum" : "updaterchecksum");

            // Full upgrades are always critical, whatever the feed's updatetype says.
            if (necessaryMajorUpgrade)
            {
                appCast.UpdateType = UpdateType.Critical;
            }
            else
            {
                int updateType;
                // A missing value throws, but a non-numeric one leaves 0 and is cast without a
                // range check.
                int.TryParse(GetNodeValue(appCastXmlDocument, "updatetype"), out updateType);
                appCast.UpdateType = (UpdateType) updateType;
            }
            return appCast;
        }

        /// <summary>
        /// Returns text content of the given node. If node not found throws XmlException.
        /// </summary>
        /// <param name="xmlDocument"></param>
        /// <param name="nodeName"></param>
        public virtual string GetNodeValue(XmlDocument xmlDocument, string nodeName)
        {
            // The path is relative to the document, so only direct children of a root element
            // named item are found.
            var node = xmlDocument.SelectSingleNode("item/" + nodeName);
            if (node == null)
            {
                throw new XmlException($"Could not find {nodeName} in AppCast.xml");
            }
            return node.InnerText;
        }

        public virtual bool IsMajorUpgradeRequired(System.Version installedVersion, System.Version updaterVersion)
        {
            // Example: installed 2.3.x against update 2.4.0 or 3.0.0 returns true; against 2.3.9
            // it returns false.
            return updaterVersion.Major > installedVersion.Major || 
                (updaterVersion.Major == installedVersion.Major && updaterVersion.Minor > installedVersion.Minor);
        }
    }
}
