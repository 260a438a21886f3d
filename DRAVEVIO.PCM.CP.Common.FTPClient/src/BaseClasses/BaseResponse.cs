namespace DRAVEVIO.PCM.CP.Common.FTPClient.BaseClasses
{
    /// <summary>
    /// Response held by a BaseCommand. The commands set none of their own; the session keeps the
    /// server's reply in FTPSession.CurrentResponse.
    /// </summary>
    public class BaseResponse
    {
    }
}
