namespace RallaDex.FirmRegistryInfoClient
{
    /// <summary>
    /// Φυσικό/Νομικό Πρόσωπο
    /// </summary>
    public enum AfmPersonType
    {
        /// <summary>
        /// Φυσικό Πρόσωπο
        /// </summary>
        Natural = 0,

        /// <summary>
        /// Μη Φυσικό (Νομικό) Πρόσωπο
        /// </summary>
        Legal = 1
    }
}
