using System;
using System.Collections.Generic;
using Android.OS;
using Newtonsoft.Json;

namespace Savvy.Android
{
    public static class BundleExtension
    {
        /// <summary>
        /// Flattens notification extras; a null bundle gives an empty dictionary.
        /// </summary>
        public static Dictionary<string, object> ToDictionary(this Bundle bundle)
        {
            var dictionary = new Dictionary<string, object>();

            if (bundle != null)
            {
                var keys = bundle.KeySet();
                foreach (var key in keys)
                {
                    var valueObj = bundle.Get(key);

                    // The "payload" entry is a JSON object whose keys are merged into the top
                    // level instead of being kept under "payload".
                    if (key == "payload")
                    {
                        if (valueObj != null)
                        {
                            // A malformed payload is logged and skipped, keeping other extras. A
                            // payload key equal to an existing key makes Add throw, which is also
                            // caught, dropping the rest of the payload. A top-level extra read after
                            // the payload replaces the payload's entry of the same key.
                            try
                            {
                                var d = JsonConvert.DeserializeObject<Dictionary<string, string>>(valueObj.ToString());
                                foreach (var arrKey in d.Keys)
                                {
                                    string value;
                                    var success = d.TryGetValue(arrKey, out value);
                                    dictionary.Add(arrKey, success ? value : null);
                                }
                            }
                            catch (Exception e)
                            {
                                Console.WriteLine(e);
                            }
                        }
                    }
                    else dictionary[key] = valueObj;
                }
            }

            return dictionary;
        }
    }
}
