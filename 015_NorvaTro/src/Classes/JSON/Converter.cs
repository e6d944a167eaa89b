/*
 * Thin wrappers over Newtonsoft.Json. They turn a JSON array into a list of appointments, contacts
 * or phone numbers, and turn any object back into JSON, with public fields mapped to JSON
 * properties by name.
 */
using System;
using System.Collections.Generic;
using Newtonsoft.Json;

namespace NorvaTro.Classes.JSON
{
    public static class Converter
    {
        public static List<Appointment> DeserializeFromJson(String json) {
            return JsonConvert.DeserializeObject<List<Appointment>>(json);
        }
        public static List<Contact> DeserializeFromJson_Contacts(String json)
        {
            return JsonConvert.DeserializeObject<List<Contact>>(json);
        }
        public static List<PhoneNumber> DeserializeFromJson_Phone(String json)
        {
            return JsonConvert.DeserializeObject<List<PhoneNumber>>(json);
        }

        public static String SerializeToJson(Object obj) {
            return SerializeToJson(obj, false);
        }

        /// <summary>
        /// Passing true gives indented output; the one-argument overload passes false, which gives
        /// compact single-line JSON.
        /// </summary>
        public static String SerializeToJson(Object obj, bool format)
        {
            return JsonConvert.SerializeObject(obj, format ? Newtonsoft.Json.Formatting.Indented : Newtonsoft.Json.Formatting.None);
        }
    }
}
