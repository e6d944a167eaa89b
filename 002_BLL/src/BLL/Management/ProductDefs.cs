namespace BLL.Management
{
    /// <summary>
    /// The products a license can be for.
    /// </summary>
    public enum ProductDefs
    {
        Unknown,
        Gartarel,
        SafeSCAN
    }

    /// <summary>
    /// The variants of a product; Product maps the product ids of a license key to them.
    /// </summary>
    public enum ProductVariantDefs
    {
        Unknown,
        GartarelFree,
        Standard,
        Professional,
        StandardUL,
        ProfessionalUL,
        Task,
        TaskLite,
        Free,
        Plugin,
        NotConnectedPlugin,
        TrialProfessional
    }
}
