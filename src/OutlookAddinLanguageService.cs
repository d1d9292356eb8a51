/*
 * Reads localized strings by key from file-based "StringResources" resource files in a "Language"
 * subfolder. init must run first; until it has, GetString returns an empty string. Lookups are
 * serialized under one static lock. A missing key is logged, and literal backslash-n escapes in
 * the text become real line breaks.
 */
using System;
using System.IO;
using System.Reflection;
using System.Resources;
using log4net;


namespace PELDEBEX.Client.Language
{
    public class OutlookAddinLanguageService
    {
        #region ATTRIBUTES
        private static readonly ILog m_logger = LogManager.GetLogger(MethodBase.GetCurrentMethod().DeclaringType);
        private static readonly object m_lockObj = new Object();
        private static bool m_ifInitialized = false;
        private static ResourceManager m_resourceManager;
        private static string m_resourcePath;
        #endregion

        #region METHODS
        public static void init(string resourcePath)
        {
            // Later calls keep the path given by the first call.
            if (m_ifInitialized)
            {
                return;
            }

            m_logger.Debug("OutlookAddinLanguageService init()!");

            m_resourcePath = Path.Combine(resourcePath, "Language");
            m_logger.Debug("m_resourcePath=" + m_resourcePath);
            // Passing null selects the default resource set type, which reads compiled .resources
            // files named from this base name and the culture.
            m_resourceManager = ResourceManager.CreateFileBasedResourceManager("StringResources", m_resourcePath, null);
            m_logger.Debug("m_resourceManager.BaseName=" + m_resourceManager.BaseName);

            m_ifInitialized = true;
        }

        public static string GetString(string key)
        {
            if (m_resourceManager == null)
            {
                return String.Empty;
            }

            string result = String.Empty;
            lock (m_lockObj)
            {
                try
                {
                    result = m_resourceManager.GetString(key);
                }
                catch (Exception ex)
                {
                    m_logger.Error("Failed to get string", ex);
                }

                if (result == null)
                {
                    m_logger.DebugFormat("Undefined key found : {0}", key);
                }
                else
                {
                    // The two-character pair is replaced first. For text a\r\nb this gives a,
                    // newline, b; if \n were replaced first, a stray \r would stay before the
                    // newline.
                    result = result.Replace("\\r\\n", Environment.NewLine);
                    result = result.Replace("\\n", Environment.NewLine);
                }
            }

            // A missing key or a failed lookup comes back as an empty string, never null.
            return result ?? String.Empty;
        }
        #endregion
    }
}
