using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Drawing;
using System.Windows.Forms;
using System.Runtime.Serialization;

using System.Reflection;
using System.Diagnostics;

namespace EvbeBex.GartarelV21
{
    /// <summary>
    /// The purpose of this class is to make serialized data find the right class to deserialize into, The header info in 
    /// the binary serialized data contains the namespace and assembly of the source code the data comes from, This overrides
    /// that
    /// See http://msdn.microsoft.com/library/default.asp?url=/library/en-us/cpref/html/frlrfSystemRuntimeSerializationSerializationBinderClassBindToTypeTopic.asp
    /// </summary>
    internal sealed class SerializationBinder21To22 : SerializationBinder
    {
        /// <summary>
        /// Maps type names saved under the old Gartarel.ModelClasses namespace onto the current
        /// EvbeBex types so older binary files still load. Any other type must be the model's own or
        /// a framework type that the saved model classes hold.
        /// </summary>
        public override Type BindToType(string assemblyName, string typeName)
        {
            try {
                Type toDeserializeInto = null;

                if (typeName == "Gartarel.ModelClasses.InfoItemCollection") return typeof(ModelClasses.InfoItemCollection);
                if (typeName == "Gartarel.ModelClasses.HashObject") return typeof(ModelClasses.HashObject);
                if (typeName == "Gartarel.ModelClasses.User") return typeof(ModelClasses.User);
                if (typeName == "Gartarel.ModelClasses.AppointmentCache") return typeof(ModelClasses.AppointmentCache);
                if (typeName == "Gartarel.ModelClasses.Todo") return typeof(ModelClasses.Todo);
                if (typeName == "Gartarel.ModelClasses.Appointment") return typeof(ModelClasses.Appointment);
                // Nested types are listed separately from their enclosing class.
                if (typeName == "Gartarel.ModelClasses.Appointment+BusyStatus") return typeof(ModelClasses.Appointment.BusyStatus);
                if (typeName == "Gartarel.ModelClasses.Contact") return typeof(ModelClasses.Contact);
                if (typeName == "Gartarel.ModelClasses.Contact+GenderBender") return typeof(ModelClasses.Contact.GenderBender);
                if (typeName == "Gartarel.ModelClasses.RecurrancePattern") return typeof(ModelClasses.RecurrancePattern);
                if (typeName == "Gartarel.ModelClasses.IntervallType") return typeof(ModelClasses.IntervallType);
                if (typeName == "Gartarel.ModelClasses.Category") return typeof(ModelClasses.Category);
                if (typeName == "Gartarel.ModelClasses.ArchiveCollection") return typeof(ModelClasses.ArchiveCollection);
                if (typeName == "Gartarel.ModelClasses.MainViewStates") return typeof(ModelClasses.MainViewStates);
                if (typeName=="Gartarel.ModelClasses.DataImportCsvSettings") return typeof(ModelClasses.DataImportCsvSettings);

                // if not simply use type
                Assembly ass = Assembly.GetAssembly(typeof(ModelClasses.Model));
                toDeserializeInto = Type.GetType(String.Format("{0}, {1}", typeName, ass.FullName));
                // else a framework type under its own assembly
                if (toDeserializeInto == null)
                    toDeserializeInto = Type.GetType(String.Format("{0}, {1}", typeName, assemblyName));

                // Any other type fails the read here; a null would leave it to the formatter's own binding.
                if (toDeserializeInto == null || !IsAllowed(toDeserializeInto))
                    throw new SerializationException("Type not allowed: " + typeName);
                return toDeserializeInto;
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                throw;
            }
        }

        // collections, colours, rectangles and category images; the holder carries a System.Type (CustomContactField.Type)
        private static readonly Type[] frameworkTypes = { typeof(ArrayList), typeof(DictionaryEntry), typeof(List<>), typeof(Dictionary<,>),
            typeof(KeyValuePair<,>), EqualityComparer<string>.Default.GetType().GetGenericTypeDefinition(), typeof(OrderedDictionary),
            typeof(Color), typeof(Rectangle), typeof(Bitmap), typeof(object).Assembly.GetType("System.UnitySerializationHolder") };

        // the model's own types and the framework types that the saved model classes hold; arrays are judged by
        // their element type, generic types by their arguments too
        private static bool IsAllowed(Type type)
        {
            if (type.IsArray)
                return IsAllowed(type.GetElementType());
            if (type.IsGenericType && !Array.TrueForAll(type.GetGenericArguments(), IsAllowed))
                return false;
            return type.Assembly == typeof(ModelClasses.Model).Assembly || type.IsPrimitive || type.IsEnum || type == typeof(string)
                || type == typeof(object) || Array.IndexOf(frameworkTypes, type.IsGenericType ? type.GetGenericTypeDefinition() : type) >= 0;
        }
    }
}
