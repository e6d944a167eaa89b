using System.Reflection;
using BLL;

namespace Gartarel.Views
{
    /// <summary>
    /// A field of a Gartarel item that a CSV column can be imported into: a property of the item
    /// type, or a custom field (then Property is null).
    /// </summary>
    public class GartarelField
    {
        public GartarelField(PropertyInfo property, string fieldDisplayName)
        {
            Property = property;
            FieldDisplayName = fieldDisplayName;
        }

        public PropertyInfo Property { get; private set; }

        public string FieldDisplayName { get; private set; }

        public CustomField CustomField { get; set; }
    }
}
