/*
 * Declares an empty class holding only a parameterless constructor with no body.
 */
namespace FileConvert
{
    class AsposePdf
    {
        public AsposePdf()
        {
        }
    }
}
