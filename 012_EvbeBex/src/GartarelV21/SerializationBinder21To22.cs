using System;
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
        /// EvbeBex types so older binary files still load.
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

                // Null here, or from the catch, leaves the formatter to fail on that type.
                return toDeserializeInto;
            } catch (Exception ex) {
                Debug.WriteLogLine(ex);
                return null;
            }
        }
    }
}
