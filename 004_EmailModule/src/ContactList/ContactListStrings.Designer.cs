namespace EmailModule.ContactList
{
    /// <summary>
    ///   Třída prostředku se silnými typy pro vyhledání lokalizovaných řetězců atp.
    /// </summary>
    // Tato třída byla automaticky vygenerována třídou StronglyTypedResourceBuilder
    // pomocí nástroje, jako je ResGen nebo Visual Studio.
    // Pro přidání nebo odebrání člena upravte soubor .ResX a potom jej znovu spusťte prostřednictvím ResGen
    // s přepínačem /str nebo přestavte svůj projekt VS.
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "4.0.0.0"), global::System.Diagnostics.DebuggerNonUserCodeAttribute(), global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    internal class ContactListStrings
    {

        private static global::System.Resources.ResourceManager resourceMan;

        private static global::System.Globalization.CultureInfo resourceCulture;

        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal ContactListStrings()
        {
        }

        /// <summary>
        ///   Vrací ukládanou instanci ResourceManager používanou touto třídou.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Resources.ResourceManager ResourceManager
        {
            get
            {
                if (object.ReferenceEquals(resourceMan, null))
                {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("EmailModule.ContactList.ContactListStrings", typeof(ContactListStrings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }

        /// <summary>
        ///   Přepíše vlastnost CurrentUICulture aktuálního vlákna u všech
        ///   vyhledávání prostředků pomocí této třídy prostředku se silnými typy.
        /// </summary>
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        internal static global::System.Globalization.CultureInfo Culture
        {
            get
            {
                return resourceCulture;
            }
            set
            {
                resourceCulture = value;
            }
        }

        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný There is alredy contact list with such name..
        /// </summary>
        internal static string MSG_EXISTING
        {
            get
            {
                return ResourceManager.GetString("MSG_EXISTING", resourceCulture);
            }
        }

        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Are you sure to delete &quot;{0}&quot; contact list?.
        /// </summary>
        internal static string QST_DELETE
        {
            get
            {
                return ResourceManager.GetString("QST_DELETE", resourceCulture);
            }
        }

        /// <summary>
        ///   Vyhledá lokalizovaný řetězec podobný Delete contact list.
        /// </summary>
        internal static string STR_DELETE_CAPTION
        {
            get
            {
                return ResourceManager.GetString("STR_DELETE_CAPTION", resourceCulture);
            }
        }
    }
}
