/*
 * Finds form files embedded as manifest resources in the executing assembly. GetNamesOfForms
 * returns every resource name that begins with "PmmDriver.UserForms.", and any of those names can
 * be passed to GetFileStream to open the resource.
 */
using System.Collections.Generic;
using System.Reflection;
using System.IO;

namespace PmmDriver
{
    public class GetUserForms
    {
        public static List<string> GetNamesOfForms()
        {
            string formSuffix = ".";
            string managerStreamName = "PmmDriver.UserForms" + formSuffix;

            List<string> allFormStreamNames = new List<string>();

            Assembly assembly = Assembly.GetExecutingAssembly();
            string[] names = assembly.GetManifestResourceNames();
            foreach (string name in names)
            {
                // StartsWith here is case-sensitive and culture-aware, so a resource under a
                // differently cased folder is not listed.
                if (name.StartsWith(managerStreamName))
                {
                    allFormStreamNames.Add(name);
                }
            }
            return allFormStreamNames;
        }

        public static Stream GetFileStream(string fileName)
        {   
            var assembly = Assembly.GetExecutingAssembly();
            // Returns null when no resource has exactly this name, namespace prefix included.
            return assembly.GetManifestResourceStream(fileName);
        }
    }
}
