namespace Calbevex.BELVIZA.Jasper
{
    ///<summary> Messages of the exceptions that JasperLib throws<c>Strings</c> </summary>
    internal static class Strings
    {
        public const string J2KCompressionError = "J2K compression failed, status {0}";
        public const string J2KDecompressionError = "J2K decompression failed, status {0}";
    }
}
