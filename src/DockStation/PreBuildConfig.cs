/*
 * Keeps build settings in a JSON file of the form key → {"value", "requesters"}. Every read or
 * write goes through a cached copy of the file text, and each change is written back to disk at
 * once. GetParameter also records which object asked for a key. CallUpdateParameters clears those
 * records, then has every module in a loaded scene rebuild its parameters. CKEYS holds the key
 * names callers use.
 */
using System.IO;
using UnityEngine;
using Newtonsoft.Json.Linq;
using System.Collections.Generic;
using System.Linq;

namespace DockStation
{
    public static class PreBuildConfig
    {
        /// <summary>
        /// Relative path, so File calls resolve it against the process working directory.
        /// </summary>
        const string PATH_PREBUILDCONFIG = @"Assets/Resources Static/prefs/prebuild-config.json";

        /// <summary>
        /// Each access builds a new CKEYS, so changing one of its public fields does not affect
        /// later reads.
        /// </summary>
        public static CKEYS KEYS { get { return new CKEYS(); } }
        public class CKEYS
        {
            public string KEY = "key";
            public string PROJECT_NAME = "Project Name";
            public string PROJECT_COMPANY = "Project Company";
            public string LINK_ACCOUNT_PAGE = "LINK account-page";
            public string AD_ID_ADMOB_BANNER = "AD AdMob ID banner";
            public string AD_ID_ADMOB_INTERSTITIAL = "AD AdMob ID interstitial";
            public string AD_ID_ADMOB_REWARDED = "AD AdMob ID rewarded";
            public string AD_BANNER_POSITION = "AD banner position";
            public string AD_INTERSTITIAL_FREQUENCY = "AD fullscreen frequency";
            public string AD_TEST_IMEI_NUMBERS = "AD test IMEI numbers";
            public string AD_MODULE_NAME = "AD module name";
            public string AD_IS_FOR_CHILDREN = "AD is for children";
            public string AD_KEYWORDS = "AD keywords";
            public string APP_ORIENTATION = "application orientation";
            public string APP_ORIENTATION_LOCKED = "application orientation locked";
            /// <summary>
            /// The trailing space is part of the key text, as in the other keys ending in a space.
            /// </summary>
            public string RC_SEND_PARAM_EXIT = "RC send parameter exit ";
            public string RC_SEND_PARAM_LAUNCH = "RC send parameter launch ";
            public string RC_SEND_PARAM_ADD_CACHE = "RC send parameter add cache ";
            public string RC_LAUNCH_PARAM_EXIT = "RC launch parameter exit ";
            public string DIR_MAIN_DEVELOPER_COMPANY_PATH = "Main Developer Company Path"; // путь к папке разработчика (общий путь для комании, где лежат офис, папки с платформами, проектами)
            public string DIR_CURRENT_WORK_PROJECTS = "Dir Current Work Projects"; // путь к папке текущих проектов на компьютере
            public string DIR_MAIN_DEVELOPING_RESOURES = "Dir Main Developing Resources";
            public string DIR_PLATFORMS_REPOSITORIES = "Dir Platforms Repositories";
            public string DIR_MODULES_COLLECTION = "Dir Module Collections";
            public string PLATFORM_GIT_DIR = "Git Dir Platform ";
            public string PLATFORM_DIR_BUILD_DONE = "Dir Build Done Platform ";
            public string FILE_AUTOBUILDER_SCRIPT_NAME = "Auto Builder Sript Name";
            public string FILE_AD_IDS_DATABASE = "File AD IDs DataBase";
            public string FILE_ACCOUNTS_DATABASE = "File Accounts DataBase";
            public string FILE_PROJECT_MANAGER_PATH = "Project Manager Path";
            public string BUILDING_TARGET_PLATFORM = "Building Target Platform";
            public string BUILDING_BUNDLE_VERSION = "Building Bundle Version";
            public string BUILDING_ANDROI_BUNDLE_VERSION_CODE = "Building Android Bundle Version Code";
            public string BUILDING_OUTPUT_PATH = "Building Output Path";
            public string BUILDING_OUTPUT_FILENAME = "Building Output File Name";
            public string DELAY_MADCONTROLLER_INSTALL = "delay MAdController install";
            public string PM_USER = "project-manager user"; // project-manager user

            public CKEYS()
            {
            }

            /// <summary>
            /// Only the value "-1" changes anything, replacing KEY with "WRONGKEY"; any other
            /// version keeps the defaults.
            /// </summary>
            public CKEYS(string version)
            {
                if (version == "-1")
                {
                    KEY = "WRONGKEY";
                }
            }
        }

        /// <summary>
        /// Null or empty means the file was not loaded yet. After loading, changes made to the file
        /// by anything else are not seen, and WriteParametersFile keeps this copy current.
        /// </summary>
        static string cachedParametersFile;
        private static string ReadParametersFile()
        {
            if (string.IsNullOrEmpty(cachedParametersFile))
            {
                if (!File.Exists(PATH_PREBUILDCONFIG))
                {
                    // A missing file is created holding "{}", and the folder must already exist or
                    // WriteAllText throws DirectoryNotFoundException.
                    WriteParametersFile(new JObject().ToString());
                }
                cachedParametersFile = File.ReadAllText(PATH_PREBUILDCONFIG);
            }
            return cachedParametersFile;
        }

        private static void WriteParametersFile(string text)
        {
            cachedParametersFile = text;
            File.WriteAllText(PATH_PREBUILDCONFIG, text);
        }

        public static void SetParameter(string key, string value)
        {
            // Replaces only the "value" property and keeps the rest of an existing entry. Example:
            // {"k":{"requesters":["A"]}} with SetParameter("k","5") becomes
            // {"k":{"requesters":["A"],"value":"5"}}.
            var json = JObject.Parse(ReadParametersFile());

            var obj = new JObject(); //Create an empty JSON
            // An existing entry that is not a JSON object makes this cast throw
            // InvalidCastException.
            if (json.TryGetValue(key, out JToken buf)) obj = (JObject)buf;
            obj["value"] = new JValue(value); //Put Value in the JSON object
            json[key] = obj; //Add Key,value in the JSON
            WriteParametersFile(json.ToString());
        }

        /// <summary>
        /// Even a read writes the file, because it adds requester.ToString() to the key's
        /// requesters list, creating the entry if it is absent. A null requester throws.
        /// </summary>
        public static string GetParameter(string key, object requester, string defaultValue = "")
        {
            JObject json = JObject.Parse(ReadParametersFile());

            JObject obj = new JObject();
            if (json.TryGetValue(key, out JToken buf)) obj = (JObject)buf;

            JArray arr = new JArray();
            if (obj.TryGetValue("requesters", out buf)) arr = (JArray)buf;
            // The list is checked first, so repeated reads by the same requester record it only
            // once.
            if (!arr.ToObject<List<string>>().Contains(requester.ToString()))
                arr.Add(requester.ToString()); //Put Value in the JSON object
            obj["requesters"] = arr;

            json[key] = obj; //Add Key,value in the JSON
            WriteParametersFile(json.ToString());

            // A missing "value" converts to null, and both null and "" fall back to defaultValue.
            string result = (string)obj["value"];
            if (string.IsNullOrEmpty(result)) result = defaultValue;

            return result;
        }

        /// <summary>
        /// Clears the requester records first, so the records left afterward come only from reads
        /// made during or after this call.
        /// </summary>
        public static Dictionary<Module, Dictionary<string, Dictionary<string, object>>> CallUpdateParameters()
        {
            Dictionary<Module, Dictionary<string, Dictionary<string, object>>> result = new Dictionary<Module, Dictionary<string, Dictionary<string, object>>>();

            ClearParametersRequestersList(); // Clear all previous requesters

            // FindObjectsOfTypeAll also returns prefab assets and inactive objects, so the loop
            // below keeps only modules in a loaded scene.
            var modules = Resources.FindObjectsOfTypeAll<Module>(); // collect all registed modules
            foreach (var item in modules)
            {
                if (!item.gameObject.scene.isLoaded)
                    continue; // only the objects that are on the scene

                result.Add(item, item.UpdateParameters());
            }

            return result;
        }

        private static void ClearParametersRequestersList()
        {
            JObject json = JObject.Parse(ReadParametersFile());
            foreach (var item in json)
            {
                // Gives every entry an empty requesters array, including entries that had none,
                // and throws if an entry is not a JSON object.
                json[item.Key]["requesters"] = new JArray();
            }

            WriteParametersFile(json.ToString());
        }
    }
}
