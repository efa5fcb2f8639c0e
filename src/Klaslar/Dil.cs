namespace MimeFen.Klaslar
{
    /// <summary>
    /// The printed images, one bit a dot. The real art is missing, so both are blank placeholders of
    /// the right size.
    /// </summary>
    public class Dil
    {
        /// <summary>
        /// The 256 × 40-dot logo: 1280 bytes.
        /// </summary>
        public byte[] ixletix_logo_256_40 = new byte[1280];

        /// <summary>
        /// The 384 × 80-dot slip footer: 3840 bytes.
        /// </summary>
        public byte[] fis_alti_384x80_3 = new byte[3840];
    }
}
