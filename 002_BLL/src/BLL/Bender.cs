/*
 * Wraps a FolderContactItem.Genders value with a localized display text and supplies the fixed set
 * of three choices. ToString returns that text, so a list of these shows readable names wherever
 * items are rendered by ToString.
 */
using System.Collections.Generic;


namespace BLL
{
    public class Bender
    {
        public FolderContactItem.Genders GenderValue { get; set; }
        public string Gender
        {
            get
            {
                // Only MALE and FEMALE map to resource strings. UNKNOWN and any other value give
                // an empty string.
                switch (this.GenderValue)
                {
                    case FolderContactItem.Genders.UNKNOWN:
                        return "";
                    case FolderContactItem.Genders.MALE:
                        return BLL.Resources.Strings.MALE;
                    case FolderContactItem.Genders.FEMALE:
                        return BLL.Resources.Strings.FEMALE;
                    default:
                        return "";
                }
            }
        }

        /// <summary>
        /// Builds a new list on every call, in the order UNKNOWN, MALE, FEMALE.
        /// </summary>
        public static List<Bender> GetGenders()
        {
            return new List<Bender>()
            {
                new Bender(){ GenderValue = FolderContactItem.Genders.UNKNOWN},
                new Bender(){ GenderValue = FolderContactItem.Genders.MALE},
                new Bender(){ GenderValue = FolderContactItem.Genders.FEMALE}
            };
        }
        public override string ToString()
        {
            return this.Gender;
        }
    }
}
