using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;

namespace IxroRex
{
    /// <summary>
    /// Lee del directorio del simulador la versión instalada y la configuración de sus FinalBatch.
    /// </summary>
    public static class jaltalorSW
    {
        public static string simVersionInstalled = "";

        /// <summary>
        /// Version installed: the text of the root of Application\Version.xml. Throws when the
        /// file is missing or is not XML.
        /// </summary>
        public static string getSimVersionInstalled(string simulatorPath)
        {
            XmlDocument versionDoc = new XmlDocument();
            versionDoc.Load(Path.Combine(simulatorPath, "Application", "Version.xml"));
            simVersionInstalled = versionDoc.DocumentElement.InnerText.Trim();
            return simVersionInstalled;
        }

        /// <summary>
        /// One FinalBatch per FinalBatch*.bat in the Application folder, ordered by file name.
        /// </summary>
        public static List<FinalBatch> getFinalBatchConfiguration(string simulatorPath)
        {
            List<FinalBatch> finalBatches = new List<FinalBatch>();
            string applicationPath = Path.Combine(simulatorPath, "Application");
            foreach (string batchFile in Directory.GetFiles(applicationPath, "FinalBatch*.bat").OrderBy(f => Path.GetFileName(f), System.StringComparer.Ordinal))
            {
                FinalBatch finalBatch = new FinalBatch { FileName = Path.GetFileName(batchFile) };
                foreach (Match match in Regex.Matches(File.ReadAllText(batchFile), @"(?<!\S)(-\w+)[ \t]+(""[^""]*""|[^\s""-]\S*)"))
                {
                    finalBatch.ParameterValues[match.Groups[1].Value] = match.Groups[2].Value.Trim('"');
                }
                finalBatches.Add(finalBatch);
            }
            return finalBatches;
        }
    }
}
