/*
 * Stores a mailing's subject, template text, an address index, a filter filename and the Contact
 * recipients, and writes or reads the whole object to a file with BinaryFormatter. Load returns an
 * empty Mailing when the file is missing or reading fails, so callers get a non-null object.
 * During Load, the nested RestrictedBinder checks every type named in the stream and rejects any
 * that is not from this assembly or an allowed core type. Save and Load pass exceptions to
 * Debug.WriteLogLine instead of throwing them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.Serialization.Formatters.Binary;
using System.Runtime.Serialization;
using System.IO;

namespace EvbeBex.ModelClasses
{
    [Serializable()]
    public class Mailing
    {
        public string subject = null;
        public string templateText = null;
        public int emailAddressIndex = 0;
        public string filterFilename = null;
        /// <summary>
        /// The constructor sets this to an empty list, so a new or fallback Mailing has no
        /// recipients rather than null; a loaded one holds whatever list was saved.
        /// </summary>
        public List<Contact> recipients = null;

        public Mailing() 
        {
            recipients = new List<Contact>();
        }


        #region serialization

        /// <summary>
        /// FileMode.Create overwrites an existing file, and FileShare.None blocks other opens while
        /// writing; a failure is only logged, so the caller cannot tell whether the file was
        /// written.
        /// </summary>
        public void Save(string filename)
        {
            try
            {
                IFormatter formatter = new BinaryFormatter();
                Stream stream = new FileStream(filename, FileMode.Create, FileAccess.Write, FileShare.None);
                formatter.Serialize(stream, this);
                stream.Close();
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
            }
        }
        static public Mailing Load(string filename)
        {
            try
            {
                // Starting from an empty instance means a missing file yields an empty mailing
                // without reaching the serializer.
                Mailing cache = new Mailing();
                if (File.Exists(filename))
                {
                    IFormatter formatter = new BinaryFormatter();
                    // The binder must be set before Deserialize so that each type name in the
                    // stream passes through BindToType.
                    formatter.Binder = new RestrictedBinder();
                    Stream stream = new FileStream(filename, FileMode.Open, FileAccess.Read, FileShare.Read);
                    cache = (Mailing)formatter.Deserialize(stream);
                    stream.Close();
                }

                return cache;
            }
            catch (Exception exc)
            {
                Debug.WriteLogLine(exc);
                // A fresh empty instance is returned rather than the partly filled cache.
                return new Mailing();
            }
        }

        private sealed class RestrictedBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // With throwOnError false an unknown name gives null, which raises
                // SerializationException, aborts Deserialize and lands in Load's catch.
                Type type = Type.GetType(typeName + ", " + assemblyName, false);
                if (type == null || !IsAllowed(type))
                    throw new SerializationException("Type not allowed: " + typeName);
                return type;
            }

            private static bool IsAllowed(Type type)
            {
                // Arrays are judged by their element type, so Contact[] passes exactly when
                // Contact does.
                if (type.IsArray)
                    return IsAllowed(type.GetElementType());
                // Delegates are rejected before the assembly test because they come from the core
                // library, which is otherwise allowed.
                if (typeof(Delegate).IsAssignableFrom(type) || type.FullName == "System.DelegateSerializationHolder")
                    return false;
                if (type.Assembly != typeof(Mailing).Assembly && type.Assembly != typeof(object).Assembly)
                    return false;
                if (type.Assembly == typeof(object).Assembly && !IsAllowedCoreType(type))
                    return false;
                // For List<Contact>, List passes as a System.Collections.Generic core type and
                // Contact passes as a type from this assembly.
                if (type.IsGenericType)
                {
                    foreach (Type argument in type.GetGenericArguments())
                    {
                        if (!IsAllowed(argument))
                            return false;
                    }
                }
                return true;
            }

            private static bool IsAllowedCoreType(Type type)
            {
                if (type.IsPrimitive || type.IsEnum)
                    return true;
                if (type == typeof(object) || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime)
                    || type == typeof(DateTimeOffset) || type == typeof(TimeSpan) || type == typeof(Guid))
                    return true;
                if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(Nullable<>))
                    return true;
                if (typeof(StringComparer).IsAssignableFrom(type) || type == typeof(System.Globalization.CompareInfo))
                    return true;
                // Any other core-library type passes only if it sits in one of these two
                // collection namespaces.
                return type.Namespace == "System.Collections.Generic" || type.Namespace == "System.Collections";
            }
        }
        
        #endregion
    }
}
