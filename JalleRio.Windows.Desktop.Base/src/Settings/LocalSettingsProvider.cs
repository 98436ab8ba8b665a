using System.Collections.Specialized;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Xml;

namespace JalleRio.Windows.Desktop.Settings
{
    /// <summary>
    /// Abstract base for providers that keep every setting as a child element of one root node in
    /// an XML file; subclasses supply only the folder through GetAppSettingsPath.
    /// </summary>
    public abstract class LocalSettingsProvider : SettingsProvider
    {
        protected const string NodeSettingsRoot = "Settings";

        protected XmlDocument settingsXml;

        public override string Name
        {
            get
            {
                return "LorvinoSettingsProvider";
            }
        }

        /// <summary>
        /// Returns the path to where you want your settings file saved, excluding the filename.
        /// </summary>
        /// <returns>The path to your .settings file.</returns>
        public abstract string GetAppSettingsPath();

        /// <summary>
        /// Returns the file name to be stored within the .settings file for local configuration.
        /// </summary>
        /// <returns>The file name for the .settings file.</returns>
        public string GetAppSettingsFilename()
        {
            return ApplicationName + ".settings";
        }

        #region SettingsProvider Overrides

        public override void Initialize(string name, NameValueCollection col)
        {
            // ApplicationName is passed instead of the given name, so the provider registers under
            // the application name whatever the caller asks for.
            base.Initialize(ApplicationName, col);
        }

        public override void SetPropertyValues(SettingsContext context, SettingsPropertyValueCollection propvals)
        {
            // Iterate through the settings to set
            foreach (SettingsPropertyValue propVal in propvals)
            {
                this.SetValue(propVal);
            }

            // Save the settings file
            var settingsPath = this.GetAppSettingsPath();
            // Saving fails if the folder is missing, so it is created first on the first save.
            if (!Directory.Exists(settingsPath))
            {
                Directory.CreateDirectory(settingsPath);
            }

            // Every save rewrites the whole file, including settings not in this batch, because
            // the document is held in memory.
            this.SettingsXML.Save(Path.Combine(settingsPath, this.GetAppSettingsFilename()));
        }

        public override SettingsPropertyValueCollection GetPropertyValues(SettingsContext context, SettingsPropertyCollection props)
        {
            //Create new collection of values  
            SettingsPropertyValueCollection values = new SettingsPropertyValueCollection();

            //Iterate through the settings to be retrieved
            foreach (SettingsProperty setting in props)
            {
                // IsDirty is false so values read from disk are not counted as changes on the next
                // save.
                var value = new SettingsPropertyValue(setting)
                {
                    IsDirty = false,
                    SerializedValue = this.GetValue(setting)
                };

                values.Add(value);
            }

            return values;
        }

        #endregion

        /// <summary>
        /// Loads if it exists and returns the settings XML document.
        /// </summary>
        protected XmlDocument SettingsXML
        {
            get
            {
                // If we dont have it in memory...
                if (settingsXml == null)
                {
                    // Create the XML document container
                    settingsXml = new XmlDocument();
                    // A null resolver stops the loader from fetching external DTDs or entities
                    // named in the file.
                    settingsXml.XmlResolver = null;

                    // Any load failure, including a missing or malformed file, replaces the
                    // document with an empty one, so unreadable settings are dropped at the next
                    // save.
                    try
                    {
                        // Load the XML document from the specific file
                        settingsXml.Load(Path.Combine(this.GetAppSettingsPath(), this.GetAppSettingsFilename()));

                        // Add the required node if missing
                        this.AddRequiredNodesToXml();
                    }
                    catch //If this fails (ie. the file doesn't exist) create a new document.
                    {
                        this.CreateNewSettingsXml();
                    }
                }

                return settingsXml;
            }
        }

        /// <summary>
        /// Subclasses may point reads and writes at a different root, but AddRequiredNodesToXml
        /// still creates only the Settings root.
        /// </summary>
        protected virtual string RootNodeQuery
        {
            get
            {
                return NodeSettingsRoot;
            }
        }

        protected virtual string GetSettingNodeQuery(SettingsProperty setting)
        {
            return this.RootNodeQuery + "/" + setting.Name;
        }

        /// <summary>
        /// Resets the local settings XmlDocument back to a blank file.
        /// </summary>
        private void CreateNewSettingsXml()
        {
            settingsXml = new XmlDocument();

            // The declaration names UTF-8, for example <?xml version="1.0" encoding="utf-8"?>.
            XmlDeclaration dec = settingsXml.CreateXmlDeclaration("1.0", System.Text.Encoding.UTF8.HeaderName, string.Empty);
            settingsXml.AppendChild(dec);

            this.AddRequiredNodesToXml();
        }

        /// <summary>
        /// Adds the required settings root node with which all other nodes will be added.
        /// </summary>
        protected virtual void AddRequiredNodesToXml()
        {
            // Only a missing root is added; existing child nodes in a loaded file are kept.
            var requiredNode = settingsXml.SelectSingleNode(NodeSettingsRoot);
            if (requiredNode == null)
            {
                requiredNode = settingsXml.CreateNode(XmlNodeType.Element, NodeSettingsRoot, string.Empty);
                settingsXml.AppendChild(requiredNode);
            }
        }

        /// <summary>
        /// Retrieves the setting's value from the XML document.
        /// </summary>
        /// <returns>The serialized string value of the retrieved object.</returns>
        private string GetValue(SettingsProperty setting)
        {
            try
            {
                // A missing node makes SelectSingleNode return null, and the resulting exception
                // sends control to the default value below.
                return this.SettingsXML.SelectSingleNode(this.GetSettingNodeQuery(setting)).InnerText;
            }
            catch //Failed to find node, return the default value.
            {
                // A setting with no default reads as an empty string rather than null.
                return setting.DefaultValue != null ? setting.DefaultValue.ToString() : string.Empty;
            }
        }

        /// <summary>
        /// Sets a value within the settings XML.
        /// </summary>
        /// <param name="propVal">The property value to set.</param>
        private void SetValue(SettingsPropertyValue propVal)
        {
            XmlElement propElem = null;
            try
            {
                propElem = (XmlElement)this.SettingsXML.SelectSingleNode(this.GetSettingNodeQuery(propVal.Property));
            }
            catch //Failed to find node, creating a new node.
            {
                // A query error is treated like a missing node, so a new element is added.
                propElem = null;
            }

            if (propElem != null)
            {
                // Existing node
                propElem.InnerText = System.Convert.ToString(propVal.SerializedValue);
            }
            else
            {
                // Create new node
                propElem = this.SettingsXML.CreateElement(propVal.Name);
                propElem.InnerText = System.Convert.ToString(propVal.SerializedValue);

                // New elements go under RootNodeQuery, while the lookup used GetSettingNodeQuery;
                // overrides must keep the two paths consistent.
                this.SettingsXML.SelectSingleNode(RootNodeQuery).AppendChild(propElem);
            }
        }
    }
}
