/*
 * Gives names to the three-digit reply codes an FTP server sends, with each value equal to the
 * code itself, so casting the parsed integer gives the member directly. The hundreds digit sets
 * the group, from 1 for preliminary replies up to 5 for permanent failures.
 */
namespace DRAVEVIO.PCM.CP.Common.FTPClient.Enums
{
	/// <summary>
	/// This enum provides the list of all the response codes
	/// as given in the RFC959 : http://www.faqs.org/rfcs/rfc959.html
	/// </summary>
	public enum FTPResponses
    {
        /// <summary>
        /// Zero is never sent by a server and is the default value of any FTPResponses field left
        /// unassigned.
        /// </summary>
        UnrecognizedResponse           = 0,


        // Category 1 : Positive Preliminary Codes
        RestartMarker                           = 110,
        ServerReadyInNNNmin                     = 120,
        DataSocketOpen_TransferStarted          = 125,
        FileStatusOK                            = 150,


        // Category 2 : Positive Completion Codes 
        CommandOK                               = 200,
        SuperfluousCommand                      = 202,
        SystemStatus                            = 211,
        DirectoryStatus                         = 212,
        FileStatus                              = 213,
        HelpMessage                             = 214,
        NAMESystemType                          = 215,
        /// <summary>
        /// A server sends 220 on a new control connection before any command, such as USER, is
        /// accepted.
        /// </summary>
        FTPServerReady                          = 220,
        FTPControlSocketClosed                  = 221,
        DataSocketOpen_NoTransferInProgress     = 225,
        TransferComplete                        = 226,
        PassiveModeEntered                      = 227,
        /// <summary>
        /// A collection built from USER and password commands, as in CommandCollection's example,
        /// would be given this value as its ExpectedResponse when login success is what the
        /// sequence must end in.
        /// </summary>
        UserLoggedIn                            = 230,
        RequestedFileActionOK                   = 250,
        PATHNAMECreated                         = 257,

        
        // Category 3 : Positive Intermediate Codes
        UserNameOK                              = 331,
        NoAccount                               = 332,
        /// <summary>
        /// Any 3xx reply means the server is waiting for a further command, so the action is not
        /// yet complete.
        /// </summary>
        RequestedFileActionPending              = 350,

        // Category 4 : Transient Negative Completion Codes
        SessionLimitReached                     = 421,
        DataSocketNotOpen                       = 425,
        ConnectionClosed_TransferAborted        = 426,
        FileActionNotTaken                      = 450,
        FileActionAborted                       = 451,
        ActionNotTaken                          = 452,       
        
        // Category 5 : Permanent Negative Completion Codes
        UnrecgonisedCommand                     = 500,
        SyntaxErrorinParametres                 = 501,
        CommandNotImplemented                   = 502,
        BadSequenceOfCommands                   = 503,
        CommandNotImplementedForParameter       = 504,
        UserNotLoggedIn                         = 530,
        NoUserAccountForStoringFiles            = 532,
        /// <summary>
        /// Unlike the 45x codes, a 550 should not be expected to succeed on retry without a change.
        /// </summary>
        ActionAborted                           = 550,
        PageTypeUnknown                         = 551,
        FileExceededStorageAllocation           = 552,
        FileNameNotAllowed                      = 553
    }
}
