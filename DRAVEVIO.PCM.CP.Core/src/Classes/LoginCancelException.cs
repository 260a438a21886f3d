/*
 * Signals a cancelled login as an ApplicationException whose Message is the errorMsg passed in
 * with a severity level.
 */
using System;

namespace DRAVEVIO.PCM.CP.Core.Classes
{
   public class LoginCancelException:ApplicationException
    {
       SeverityLevel severityLevelOfException;

       string message;

       /// <summary>
       /// Null after the parameterless constructor, since the base text is not consulted.
       /// </summary>
       public override string Message
       {
           get
           {
               return message;
           }
       }

       public LoginCancelException()
        { }

       public LoginCancelException(string errorMsg,SeverityLevel severityLevel)
       {
           severityLevelOfException = severityLevel;

           message = errorMsg;
       }
    }
}
