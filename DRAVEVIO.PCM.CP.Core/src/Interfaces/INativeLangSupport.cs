/*
 * Declares a lookup of a message text by resource key and culture name string.
 */
namespace DRAVEVIO.PCM.CP.Core.Interfaces
{
    public interface INativeLangSupport
    {
        string GetMessages(string resourceKeyId, string cultureInfo);
    }
}
