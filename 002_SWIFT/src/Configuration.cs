/*
 * Works out folder locations beside the running assembly and hands them out through one lazily
 * created shared instance. Instance builds that object on first read. DataFileLocation and
 * ImageFileLocation each compute their path once through GetAssemblyLocationPrefixString and then
 * return the cached FileInfo. Whether a debugger is attached is checked only during that first
 * computation, so attaching or detaching one later leaves cached paths unchanged.
 * ConfigurationException is a DBTException type with only a message.
 */
using System;
using System.IO;
using System.Reflection;
using System.Diagnostics;

namespace SWIFT
{
    internal class Configuration
    {
        /// <summary>
        /// Protected, so outside code gets the object through Instance.
        /// </summary>
        protected Configuration()
        {
        }
        private static Configuration m_config = null;
        public static Configuration Instance
        {
            get
            {
                if ((m_config == null))
                {
                    m_config = new Configuration();
                }

                return m_config;
            }
        }

        public bool InDebugMode
        {
            get
            {
                return Debugger.IsAttached;
            }
        }

        private FileInfo dataFileLocation;
        public FileInfo DataFileLocation
        {
            get
            {
                if (dataFileLocation == null)
                {
                    dataFileLocation = FigureOutDataFileLocation();
                }

                return dataFileLocation;
            }
        }


        private FileInfo imageFileLocation;
        public FileInfo ImageFileLocation
        {
            get
            {
                if (imageFileLocation == null)
                {
                    imageFileLocation = FigureOutImageFileLocation();
                }

                return imageFileLocation;
            }
        }

        internal string GetAssemblyLocationPrefixString()
        {
            string locationPrefix = null;
            locationPrefix = Assembly.GetExecutingAssembly().CodeBase;
            Uri myUri = new Uri(locationPrefix);
            locationPrefix = myUri.LocalPath;
            locationPrefix = locationPrefix.Replace("%20", " ");
            FileInfo fileinfo = new FileInfo(locationPrefix);
            locationPrefix = fileinfo.DirectoryName;
            bool haveSlash = locationPrefix.EndsWith(Path.DirectorySeparatorChar.ToString());
            if (!haveSlash)
            {
                locationPrefix = locationPrefix + Path.DirectorySeparatorChar;
            }

            // Strip off the "Debug" portion, if we're in debug mode.
            if (InDebugMode)
            {
                locationPrefix = locationPrefix.Replace("bin" + Path.DirectorySeparatorChar + "Debug" + Path.DirectorySeparatorChar, "");
            }

            return locationPrefix;
        }

        /// <summary>
        /// The FileInfo names the folder itself, ending in a separator, not a file inside it.
        /// </summary>
        public FileInfo FigureOutDataFileLocation()
        {
            return new FileInfo(GetAssemblyLocationPrefixString());
        }
        public FileInfo FigureOutImageFileLocation()
        {
            string locationPrefix = GetAssemblyLocationPrefixString();

            // Example: C:\Proj\ becomes C:\Proj\Images\.
            locationPrefix = locationPrefix + "Images" + Path.DirectorySeparatorChar;

            return new FileInfo(locationPrefix);
        }

    }

    internal class ConfigurationException : DBTDebug.DBTException
    {
        public ConfigurationException(String message) : base(message)
        {
        }
    }
}
