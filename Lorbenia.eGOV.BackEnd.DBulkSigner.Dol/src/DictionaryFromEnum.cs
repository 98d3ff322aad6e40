/*
 * Builds one dictionary per enum type T that maps each enum value to the Name of its
 * DisplayAttribute. The dictionary is built by reflection on the first read of CodeBookTimeServer
 * and is then cached and returned on later reads.
 */
namespace Lorbenia.eGOV.BackEnd.DBulkSigner.Dol
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Reflection;
    using System.ComponentModel.DataAnnotations;

    public class DictionaryFromEnum<T>
    {
        /// <summary>
        /// A static field in a generic class is separate for each closed type, so each T has its
        /// own cache; null means it is not built yet.
        /// </summary>
        private static Dictionary<T, string> _timeServerCodebook;

        public static Dictionary<T, string> CodeBookTimeServer
        {
            get
            {
                if (_timeServerCodebook == null)
                {
                    _timeServerCodebook = new Dictionary<T, string>();
                    foreach (var name in Enum.GetValues(typeof(T)))
                    {
                        // Every enum member must carry a DisplayAttribute, because reading Name
                        // from a missing attribute throws.
                        var displayAttribute = name.GetType()
                                                   .GetMember(name.ToString()).First()
                                                   .GetCustomAttribute<DisplayAttribute>();

                        _timeServerCodebook[(T)name] = displayAttribute.Name;
                    }
                }

                return _timeServerCodebook;

            }
            private set { _timeServerCodebook = value; }
            
        }
    }
}
