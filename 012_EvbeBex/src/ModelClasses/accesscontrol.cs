using System.Runtime.Serialization.Formatters.Binary;
using EvbeBex.ModelClasses;

namespace EvbeBex.ModelClasses {
}
