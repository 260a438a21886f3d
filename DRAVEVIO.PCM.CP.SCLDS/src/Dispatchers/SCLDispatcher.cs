/*
 * Reads an IED's IEC 61850 configuration over FTP and writes a new one back, running the database
 * session on the IED through an SCL facade that a subsystem factory supplies. Both reads and the
 * array write follow the same sequence. They switch the thread to the invariant culture, check the
 * cancel flag, validate the IP address and interfaces, attach or open a session and transaction,
 * and verify the IED version. Then they move the IEC61850.zip archive through a temp folder keyed
 * by project and object, close or commit the transaction, and in finally restore the culture and
 * disconnect FTP. Writes compare MD5 checksums to skip unchanged uploads. Shared fields carry the
 * FTP client, the ftpSession flag and the end-session decision between helper calls, so
 * overlapping calls on one instance would share them. The private helpers merge SCL object models
 * by name and copy horizontal-communication inputs and report clients between models.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Helper;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Core.SubSystemFacades.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.Common.FTPClient;
using DRAVEVIO.PCM.CP.Core.Loader;
using DRAVEVIO.PCM.PCMInterfaces.Connectivity;
using ICSharpCode.SharpZipLib.Zip;
using ABBSCLMODEL_V1_0;
using ABBSCLExport_V1_0;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.CommonResources;
using System.Data;
using System.Globalization;
using ABBSCLAddressBuilder;
using System.Xml;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Threading;
using DRAVEVIO.PCM.Communication;
using ICommunicationManager = DRAVEVIO.PCM.Communication.ICommunicationManager;
using Category = DRAVEVIO.PCM.Utility.Logging.Category;

namespace DRAVEVIO.PCM.CP.SCLDS.Dispatchers
{
   /// <summary>
   /// This is the SCL Dispatcher class implementing ISCLDispatcher and ISCLDispatcher_v2. This class has functions like ReadIEDSCL and
   /// WriteIEDSCL in order to read SCL file from IED and write SCL file to the IED respectively.Also This class manages the SCLFacade object. 
   /// </summary>
   public partial class SCLDispatcher :
      ISCLDispatcher_v2, ISCLDispatcher
   {
      /// <summary>
      /// Set by the constructor. The facade's session, transaction, parameter, XML and unzip calls
      /// in this class all go through this field, and its Connection property is pointed at the
      /// connection each read or write selects.
      /// </summary>
      private ICPSCLFacade objSCLFacade;

      /// <summary>
      /// Declaring NativelanguageSupport Class
      /// </summary>
      private NativeLangSupport langSupport = new NativeLangSupport();

      /// <summary>
      /// Creating instance for dataObject
      /// </summary>
      protected DataHelper dataObject = null;

      /// <summary>
      /// Creating instance for CommonHelper
      /// </summary>
      private CommonHelper sharedMethods = new CommonHelper();

      /// <summary>
      /// Global Variable to TemporarySetCulture
      /// </summary>
      private System.Globalization.CultureInfo setCulture;

      /// <summary>
      /// Declare variable as String to hold Language information.
      /// </summary>
      private String cultureName = String.Empty;

      /// <summary>
      /// To Store IedName
      /// </summary>
      private string iedCaption = null;

      /// <summary>
      /// Created at the start of each read and write, and disconnected and set to null in their
      /// finally blocks. The private FTP helpers use whatever client is current, so they only work
      /// while one of those calls is running.
      /// </summary>
      private FTPClient newFTP = null;
      /// <summary>
      /// CheckIfZipFileIsPresentInIED sets this to true once an FTP session opens, and the finally
      /// block of WriteIEDSCL resets it to false. WriteFilesToIED, AddZipFileToIED and
      /// Get61850Files do no FTP transfer while it is false, so CheckIfZipFileIsPresentInIED has to
      /// run before them.
      /// </summary>
      private bool ftpSession = false;
      /// <summary>
      /// Reset to true at the start of each read and write, and cleared when the IED supports IED
      /// commands. When cleared, the normal exit and the tech-key handler skip EndSession. The
      /// version-mismatch and handshake handlers call EndSession regardless.
      /// </summary>
      private bool isEndSessionNeeded = true;

      /// <summary>
      /// Builds the subsystem facade factory from the five class and assembly details that
      /// CoreHelper returns for the key SubSystemFacade, passed in index order 0 to 4. It keeps the
      /// SCL facade that the factory hands out. A detail array with fewer than five entries ends
      /// here with an index error.
      /// </summary>
      public SCLDispatcher()
      {
         string[] subsystemDetails = CoreHelper.GetClassAndAssemblyDetails("SubSystemFacade");
         ICPSubsystemFacadeFactory subSystemFacadeFactory = new SubSystemFacade().
                  SelectSubSystemFacadeFactory(
                  subsystemDetails[0], subsystemDetails[1], subsystemDetails[2], subsystemDetails[3], subsystemDetails[4]);
         this.objSCLFacade = subSystemFacadeFactory.GetSCLFacade();
      }

      /// <summary>
      /// Reports SCLFile. CopyHorizontalCommunication passes this value to IsCCFFileType, so the
      /// default input addresses built there follow the non-CCF rule.
      /// </summary>
      public IEDSCLFileType GetFileType()
      {
         return IEDSCLFileType.SCLFile;
      }

      /// <summary>
      /// Reads the SCL file from IED. 
      /// </summary>
      /// <param name="nso">NSO of IED </param>
      /// <returns></returns>
      public virtual FileInfo ReadIEDSCL(IPCMNavigatorStructureObject nso)
      {
         // Stays null unless a .cid file is found after the download. Callers therefore get null
         // when the archive is missing, when the unzip fails, when the FTP session cannot be
         // opened, or when a handshake failure is caught.
         FileInfo fileInfo = null;
         string fileLocation = string.Empty;
         // Here the temp root is looked up per navigator object, whereas the write path uses the
         // parameterless GetTempFolder.
         string tempFolderForSCL = sharedMethods.GetTempFolder(nso);
         iedCaption = nso.Caption;
         string iedIpAddress = string.Empty;
         string cidFilePath = string.Empty;
         DataSet myDataSet = null;

         try
         {
            // The field outlives a single call, so it is reset here. The IED command branch below
            // clears it for this call only.
            isEndSessionNeeded = true;
            // ResetCulture saves the current culture and switches the thread to the invariant
            // culture, so the Convert and string calls below do not depend on the user's regional
            // settings. The finally block puts the saved culture back.
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
               ResetCulture();
            }

            // The culture name is looked up once per dispatcher instance and reused by every later
            // call to pick localized messages.
            if (string.IsNullOrEmpty(cultureName))
            {
               cultureName = langSupport.GetCurrentCulture(nso);
            }

            // A cancel that was requested before any connection was made aborts at once. A warning
            // is shown and a general exception is thrown. The last catch block logs that
            // exception, shows it and rethrows it.
            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
            {
               Log.Write("Failed to connect to IED", SeverityLevel.Warn, iedCaption);
               new PCMToolMessage(langSupport.GetMessages("900584", cultureName), Category.Warning, "", iedCaption);
               throw new Exception(langSupport.GetMessages("100014", cultureName));
            }

            // A fresh FTP client for this call. The finally block disconnects it even when an
            // exception escapes.
            newFTP = new FTPClient(nso);
            dataObject = sharedMethods.InitializeDataHelper(nso);

            Log.Write("Setting the IPAddress", SeverityLevel.Info, iedCaption);
            // The IP property is read as text. If IsvalidIp rejects it, the outer else branch
            // throws the localized invalid-address error.
            iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();

            if (dataObject.IsvalidIp(iedIpAddress))
            {
               if (sharedMethods.CheckIEDInterfaces(nso, dataObject))
               {
                  Log.Write("Connecting to IED...", SeverityLevel.Info, iedCaption);
                  // In common read/write or IED compare mode, the shared connection is reused and
                  // no transaction is started here. The matching cancel and end below are skipped
                  // under the same condition.
                  if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                      (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                  {
                     //IED common RW case, no need to start SCL session. We just need to connect to common SCL server or memory database server.
                     if (dataObject.CPDACommonRWObject != null)
                        this.objSCLFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                  }
                  else
                  {
                     // There are five ways to obtain the connection. With IED command support:
                     // reuse an existing authority connection without a new transaction; otherwise
                     // give an open vardata connection a new transaction; otherwise let dataObject
                     // open a vardata session first. Without IED command support: reuse the
                     // authority connection, or let the facade open its own session and
                     // transaction.
                     bool iedBeginSession;
                     if (dataObject.IsIEDCommandSupported)
                     {
                        // Clearing the flag keeps the normal exit from calling EndSession. The
                        // error handlers that close sessions for IED-command devices use
                        // EndSessionForAllDB and ClearSessionManagement instead.
                        isEndSessionNeeded = false;
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           if (dataObject.VardataDBConnection != null)
                           {
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                              iedBeginSession = true;
                           }
                           else
                           {
                              // dataObject opens the vardata session, and its VardataDBConnection
                              // is then handed to the facade. The returned flag is checked only
                              // after the transaction has been started.
                              iedBeginSession = dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported, true);
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                           }
                        }
                     }
                     else
                     {
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           // Without an authority connection, the facade opens its own session to
                           // the IED address with the stored credentials. The result decides
                           // whether the check below throws.
                           iedBeginSession = objSCLFacade.BeginSession(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported);
                           this.objSCLFacade.BeginTransaction();
                        }
                     }


                     // A failed session and a cancel requested while the session was being opened
                     // both end here with the same localized connection error.
                     if (!iedBeginSession || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                     {
                        Log.Write("Failed to connect to IED", SeverityLevel.Error, iedCaption);
                        throw new Exception(langSupport.GetMessages("100014", cultureName));
                     }
                  }

                  Log.Write("Checking the IEDVersion...", SeverityLevel.Info, iedCaption);
                  // When the version check returns false, no file is read and the method falls
                  // through to return null.
                  if (sharedMethods.CheckIEDVersion(nso, this.objSCLFacade.Connection, dataObject, false))
                  {
                     // To Locate File upload 
                     Log.Write("Reading SCL file Started", SeverityLevel.Info, iedCaption);
                     // The folder is the temp root, then SCLFile\Upload, then the project root
                     // GUID, then the object GUID. For example, a root of C:\T gives
                     // C:\T\SCLFile\Upload\<project guid>\<object guid>. Get61850Files and
                     // CheckIfZipFileIsPresentInIED build the same folder and also empty it first.
                     fileLocation = tempFolderForSCL;
                     fileLocation = fileLocation + @"\SCLFile\Upload\" + nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString();
                     fileLocation = fileLocation + @"\" + nso.Dso.GuidValue.ToString();

                     // The upload folder is emptied first, so a .cid left from an earlier read
                     // cannot be picked up by the .cid scan below.
                     if (System.IO.Directory.Exists(fileLocation))
                     {
                        System.IO.Directory.Delete(fileLocation, true);
                        System.IO.Directory.CreateDirectory(fileLocation);
                     }
                     else
                     {
                        System.IO.Directory.CreateDirectory(fileLocation);
                     }
                     try
                     {
                        
                        // A stored FTP port of zero is replaced by the Port column of the first
                        // FTPInfo row in the IED description file. If the file location is empty
                        // or that table is absent, the port stays zero and is passed on unchanged.
                        if (dataObject.FTPPort == 0)
                        {
                           // Getting iedDescription location from the IED data.
                           string iedDescLocation;
                           iedDescLocation = sharedMethods.GetLocation(nso, CPFileType.IEDDesc);

                           if (!(string.IsNullOrEmpty(iedDescLocation)))
                           {
                              // returns IEDs structure file and assigns it in the dataset.
                              myDataSet = objSCLFacade.ReadXMLFile(iedDescLocation, "FTP");
                              if (myDataSet != null && myDataSet.Tables["FTPInfo"] != null)
                              {
                                 dataObject.FTPPort = Convert.ToInt32(myDataSet.Tables["FTPInfo"].Rows[0]["Port"]);
                                 Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Warn, nso.Caption);
                              }
                           }
                        }

                        //Checking if the ied does not support ied command. //When Security is enable, no support for FTPS
                        ICommunicationManager.SecurityMode secMode = ICommunicationManager.SecurityMode.None;
                        // The FTP security mode follows IED command support: Normal when IED
                        // commands are supported, None otherwise.
                        if (dataObject.IsIEDCommandSupported)
                           secMode = ICommunicationManager.SecurityMode.Normal;
                        // If the FTP session cannot be opened, nothing is downloaded. The emptied
                        // folder then holds no .cid file, and the method returns null without any
                        // user message.
                        if (newFTP.InitialiseFTPSession(iedIpAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd, secMode))
                        {
                           // IEC61850.zip is fetched from the IED's iec61850 folder into the
                           // emptied upload folder and unpacked in place. A failed unzip or a
                           // missing archive returns null after a message. The finally block still
                           // disconnects FTP and restores the culture.
                           if (newFTP.GetFile("IEC61850.zip", "iec61850", fileLocation))
                           {
                              try
                              {
                                 objSCLFacade.UnZipSingleFile(fileLocation, fileLocation + Path.DirectorySeparatorChar.ToString() + "IEC61850.zip");
                              }
                              catch (Exception)
                              {
                                 new PCMToolMessage(langSupport.GetMessages("670265", cultureName) + " IEC61850.zip", Category.Warning);
                                 return null;
                              }
                           }
                           else
                           {
                              Log.Write("IEC61850 file could not found in the IED", SeverityLevel.Warn, nso.Caption, nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString());
                              new PCMToolMessage(langSupport.GetMessages("900922", cultureName), Category.Error, null, nso.Caption);
                              return null;
                           }
                        }

                       

                     }
                     catch (Exception)
                     {
                        throw;
                     }


                     // The first file whose name ends in .cid is taken. The test is
                     // case-sensitive, so a file ending in .CID is not picked and the result stays
                     // null.
                     string[] fileEntries = Directory.GetFiles(fileLocation);
                     foreach (string fileName in fileEntries)
                     {
                        if (fileName.EndsWith(".cid"))
                        {
                           cidFilePath = fileName;
                           break;
                        }
                     }

                     if (!cidFilePath.Equals(string.Empty))
                     {
                        // EditCIDFile writes the address used for this connection into the
                        // extracted file before the file is returned to the caller.
                        string scltechnicalKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                        this.EditCIDFile(nso, cidFilePath, iedIpAddress, scltechnicalKey);
                        fileInfo = new FileInfo(cidFilePath);
                     }
                     // The transaction and session are closed only outside the common read/write
                     // and compare modes, mirroring the test at the top. With IED command support,
                     // EndSession is skipped.
                     if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) &&
                         (!nso.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                     {
                        this.objSCLFacade.CancelTransaction();
                        if (isEndSessionNeeded)
                        {
                           this.objSCLFacade.EndSession();
                        }
                     }

                     Log.Write("SCL data read successfully", SeverityLevel.Info, iedCaption);
                  }
               }
               else
               {
                  // Reached when CheckIEDInterfaces returns false. The general handler below shows
                  // this message and rethrows it.
                  throw new Exception(langSupport.GetMessages("800587", cultureName));
               }
            }
            else
            {
               Log.Write("Not a valid IP Address", SeverityLevel.Error, iedCaption);
               throw new Exception(langSupport.GetMessages("100016", cultureName));
            }
         }
         catch (TechKeyMismatchException techKeyMismatchException)
         {
            // This handler reports the mismatch and a follow-up information message, then
            // rethrows. Unlike the version and handshake handlers, it calls EndSession only when
            // isEndSessionNeeded is set, and it never calls EndSessionForAllDB.
            Log.Write(techKeyMismatchException, SeverityLevel.Error, iedCaption);
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               this.objSCLFacade.CancelTransaction();
               if (isEndSessionNeeded)
               {
                  this.objSCLFacade.EndSession();
               }
            }
            new PCMToolMessage(techKeyMismatchException.Message, Category.Error, "", iedCaption);
            new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Information, "", iedCaption);
            throw;
         }
         catch (IEDVersionMismatchException iedVersionMismatch)
         {
            // A version mismatch cancels the facade transaction and ends its session
            // unconditionally. For IED-command devices it also calls EndSessionForAllDB and
            // ClearSessionManagement. It then shows two error messages and rethrows.
            Log.Write(iedVersionMismatch, SeverityLevel.Error, iedCaption);
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {

               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }

            new PCMToolMessage(iedVersionMismatch.Message, Category.Error, "", iedCaption);
            new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error, "", iedCaption);
            throw;
         }
         catch (HandshakeFailureException handshakeExp)
         {
            // A handshake failure is logged and shown but not rethrown, so the method goes on to
            // the return with the result still null.
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled"))
                || (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }

            Log.Write(handshakeExp.Message, SeverityLevel.Info, nso.Caption);
            new PCMToolMessage(handshakeExp.Message, Category.Error);
         }
         catch (Exception exp)
         {
            // The general handler leaves the facade transaction alone. For IED-command devices it
            // only calls EndSessionForAllDB and ClearSessionManagement, then logs the exception,
            // shows its message and rethrows the original.
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            new PCMToolMessage(exp.Message, Category.Error, "", iedCaption);
            throw;
         }
         finally
         {
            //to Set back to actual culture
            if (setCulture != null)
            {
               // Puts back the culture saved by ResetCulture. This runs on every exit, including
               // the early null returns.
               Thread.CurrentThread.CurrentCulture = setCulture;
            }
            if (newFTP != null)
            {
               // Disconnecting and clearing the field here means the next call always starts with
               // a new FTP client.
               newFTP.Disconnect();
               newFTP = null;
            }
         }
         return fileInfo;
      }

      /// <summary>
      /// Writes the SCL file to IED. 
      /// </summary>
      /// <param name="nso">NSO of the IED</param>
      /// <param name="sclFile">SCL file that has to be written to IED</param>
      public virtual void WriteIEDSCL(IPCMNavigatorStructureObject nso, System.IO.FileInfo sclFile)
      {
         // This dispatcher does not offer the single-file write. Callers use the array overload,
         // which writes the ccf and cid files together.
         throw new NotSupportedException();
      }




      #region område SCL Transfer Events


      public event SCLTransmissionStatusEventHandler OnSCLTransmissionProgress;

      /// <summary>
      /// Throws NotSupportedException when any handler is subscribed to the event, and does nothing
      /// when none is.
      /// </summary>
      public void OnSCLTransmissionProgressEvent(object sender, SCLTransmissionStatusEventArgs args)
      {
         if (OnSCLTransmissionProgress != null)
            throw new NotSupportedException();
      }

      #endregion

      /// <summary>
      /// Gets the supported SCLFile types Structure and Configuration by the Plug-in
      /// </summary>
      /// <returns>IEDSCLfileType</returns>
      public IEDSCLFileType[] GetFileTypes()
      {
         // Lists the two types the plug-in supports, SCL first and CCF second. The array write
         // works on a pair of files passed in sclFiles[0] and sclFiles[1].
         try
         {
            return new IEDSCLFileType[]
                      {
                         IEDSCLFileType.SCLFile,
                         IEDSCLFileType.CCFFile
                      };
         }
         catch (Exception)
         {
            throw;
         }
      }

      /// <summary>
      /// Reads the SCL file from IED. 
      /// </summary>
      /// <param name="nso">NSO of IED </param>
      /// <param name="fileTypes">Support File types required to be read from the IED</param>
      /// <returns>Array of FileInfo containing one element</returns>
      public virtual FileInfo[] ReadIEDSCL(IPCMNavigatorStructureObject nso, IEDSCLFileType[] fileTypes)
      {
         // A one-element array whose only slot stays null when no .cid file is found. The early
         // returns after a failed unzip or a missing archive give null instead of the array. A
         // caught handshake failure gives the array with a null slot.
         FileInfo[] fileArray = new FileInfo[1];
         string fileLocation = string.Empty;
         string tempFolderForSCL = sharedMethods.GetTempFolder(nso);
         iedCaption = nso.Caption;
         string iedIpAddress = string.Empty;
         string cidFilePath = string.Empty;
         DataSet myDataSet = null;

         try
         {
            isEndSessionNeeded = true;
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
               ResetCulture();
            }

            if (string.IsNullOrEmpty(cultureName))
            {
               cultureName = langSupport.GetCurrentCulture(nso);
            }

            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
            {
               Log.Write("Failed to connect to IED", SeverityLevel.Warn, iedCaption);
               new PCMToolMessage(langSupport.GetMessages("900584", cultureName), Category.Warning, "", iedCaption);
               throw new Exception(langSupport.GetMessages("100014", cultureName));
            }

            newFTP = new FTPClient(nso);
            dataObject = sharedMethods.InitializeDataHelper(nso);

            Log.Write("Setting the IPAddress", SeverityLevel.Info, iedCaption);
            iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();

            if (dataObject.IsvalidIp(iedIpAddress))
            {
               if (sharedMethods.CheckIEDInterfaces(nso, dataObject))
               {
                  Log.Write("Connecting to IED...", SeverityLevel.Info, iedCaption);
                  // Same shared-connection test as the single-file read. In common read/write or
                  // IED compare mode, the existing connection is reused when present, and no
                  // session or transaction is opened.
                  if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                      (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                  {
                     if (dataObject.CPDACommonRWObject != null)
                     {
                        this.objSCLFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                     }
                  }
                  else
                  {
                     bool iedBeginSession;
                     if (dataObject.IsIEDCommandSupported)
                     {
                        isEndSessionNeeded = false;
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           if (dataObject.VardataDBConnection != null)
                           {
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                              iedBeginSession = true;
                           }
                           else
                           {
                              iedBeginSession = dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported, true);
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                           }
                        }
                     }
                     else
                     {
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           iedBeginSession = objSCLFacade.BeginSession(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported);
                           this.objSCLFacade.BeginTransaction();
                        }
                     }

                     if (!iedBeginSession || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                     {
                        Log.Write("Failed to connect to IED", SeverityLevel.Error, iedCaption);
                        throw new Exception(langSupport.GetMessages("100014", cultureName));
                     }
                  }

                  Log.Write("Checking the IEDVersion...", SeverityLevel.Info, iedCaption);
                  if (sharedMethods.CheckIEDVersion(nso, this.objSCLFacade.Connection, dataObject, false))
                  {
                     // To Locate File upload 
                     Log.Write("Reading SCL file Started", SeverityLevel.Info, iedCaption);
                     fileLocation = tempFolderForSCL;
                     fileLocation = fileLocation + @"\SCLFile\Upload\" + nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString();
                     fileLocation = fileLocation + @"\" + nso.Dso.GuidValue.ToString();

                     if (System.IO.Directory.Exists(fileLocation))
                     {
                        System.IO.Directory.Delete(fileLocation, true);
                        System.IO.Directory.CreateDirectory(fileLocation);
                     }
                     else
                     {
                        System.IO.Directory.CreateDirectory(fileLocation);
                     }
                     try
                     {
                        if (dataObject.FTPPort == 0)
                        {
                           string iedDescLocation;
                           iedDescLocation = sharedMethods.GetLocation(nso, CPFileType.IEDDesc);

                           if (!(string.IsNullOrEmpty(iedDescLocation)))
                           {
                              myDataSet = objSCLFacade.ReadXMLFile(iedDescLocation, "FTP");
                              if (myDataSet != null && myDataSet.Tables["FTPInfo"] != null)
                              {
                                 dataObject.FTPPort = Convert.ToInt32(myDataSet.Tables["FTPInfo"].Rows[0]["Port"]);
                                 Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Warn, nso.Caption);
                              }
                           }
                        }

                        // readStatus stays false when the FTP session cannot be opened. In that
                        // case neither branch below runs, and the later .cid scan of the emptied
                        // folder finds nothing.
                        bool readStatus = false;
                        //Checking if the ied does not support ied command. //When Security is enable, no support for FTPS
                        ICommunicationManager.SecurityMode sec = ICommunicationManager.SecurityMode.None;
                        if (dataObject.IsIEDCommandSupported)
                           sec = ICommunicationManager.SecurityMode.Normal;

                        if (newFTP.InitialiseFTPSession(iedIpAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd, sec))
                        {
                           // The download result decides the branch: true leads to the unzip,
                           // false to a logged warning, an error message and a null return.
                           readStatus = newFTP.GetFile("IEC61850.zip", "iec61850", fileLocation);

                           if (readStatus)
                           {
                              try
                              {
                                 objSCLFacade.UnZipSingleFile(fileLocation, fileLocation + Path.DirectorySeparatorChar.ToString() + "IEC61850.zip");
                              }
                              catch (Exception)
                              {
                                 new PCMToolMessage(langSupport.GetMessages("670265", cultureName) + " IEC61850.zip", Category.Warning);
                                 return null;
                              }
                           }
                           else
                           {
                              Log.Write("IEC61850 file could not found in the IED", SeverityLevel.Warn, nso.Caption, nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString());
                              new PCMToolMessage(langSupport.GetMessages("900922", cultureName), Category.Error, null, nso.Caption);
                              return null;
                           }
                        }
                     }
                     catch (Exception)
                     {
                        throw;
                     }

                     // Same case-sensitive .cid scan as in the single-file read. The path found
                     // goes into slot 0 after its address has been edited.
                     string[] fileEntries = Directory.GetFiles(fileLocation);
                     foreach (string fileName in fileEntries)
                     {
                        if (fileName.EndsWith(".cid"))
                        {
                           cidFilePath = fileName;
                           break;
                        }

                     }

                     if (!cidFilePath.Equals(string.Empty))
                     {
                        string scltechnicalKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
                        this.EditCIDFile(nso, cidFilePath, iedIpAddress, scltechnicalKey);
                        fileArray[0] = new FileInfo(cidFilePath);
                     }

                     if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) &&
                         (!nso.Dso.HasProperty("IsIEDCompareStarted") || !Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
                     {
                        this.objSCLFacade.CancelTransaction();
                        if (isEndSessionNeeded)
                        {
                           this.objSCLFacade.EndSession();
                        }
                     }

                     // The interaction timestamp is updated only outside common read/write mode,
                     // with the default user id. This happens after the transaction and session
                     // have been closed.
                     if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                     {
                        sharedMethods.UpdateIEDInteractionTimeStamp(nso, dataObject.IsIEDCommandSupported, dataObject.DefaultUid, "900863");
                     }
                     Log.Write("SCL data read successfully", SeverityLevel.Info, iedCaption);
                  }
               }
               else
               {
                  throw new Exception(langSupport.GetMessages("800587", cultureName));
               }
            }
            else
            {
               Log.Write("Not a valid IP Address", SeverityLevel.Error, iedCaption);
               throw new Exception(langSupport.GetMessages("100016", cultureName));
            }
         }
         catch (TechKeyMismatchException tcme)
         {
            // This handler logs the message at Info level and shows only one localized error
            // before rethrowing. The exception's own message is not shown to the user.
            Log.Write(tcme.Message.ToString(), SeverityLevel.Info);
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               this.objSCLFacade.CancelTransaction();
               if (isEndSessionNeeded)
               {
                  this.objSCLFacade.EndSession();
               }
            }
            new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Error, "", iedCaption);
            throw;

         }
         catch (IEDVersionMismatchException iedVersionMismatch)
         {
            Log.Write(iedVersionMismatch, SeverityLevel.Error, iedCaption);
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            new PCMToolMessage(iedVersionMismatch.Message, Category.Error, "", iedCaption);
            new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error, "", iedCaption);
            throw;
         }
         catch (HandshakeFailureException handshakeExp)
         {
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            Log.Write(handshakeExp.Message, SeverityLevel.Info, nso.Caption);
            new PCMToolMessage(handshakeExp.Message, Category.Error);
         }
         catch (Exception exp)
         {
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")) ||
                (nso.Dso.HasProperty("IsIEDCompareStarted") && Convert.ToBoolean(nso.Dso.GetPropertyValue("IsIEDCompareStarted"))))
            {
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            new PCMToolMessage(exp.Message, Category.Error, "", iedCaption);
            throw;
         }
         finally
         {
            //to Set back to actual culture
            if (setCulture != null)
            {
               Thread.CurrentThread.CurrentCulture = setCulture;
            }
            if (newFTP != null)
            {
               newFTP.Disconnect();
               newFTP = null;
            }
         }
         return fileArray;
      }

      /// <summary>
      /// Write the SCL file to IED. 
      /// </summary>
      /// <param name="nso">NSO of IED </param>
      /// <param name="sclFiles">SCL files that have to be written to IED.</param>
      /// <param name="fileTypes">Array containing 2 IEDSCLfile types to be written to the IED</param>
      public virtual void WriteIEDSCL(IPCMNavigatorStructureObject nso, FileInfo[] sclFiles, IEDSCLFileType[] fileTypes)
      {
         // MD5SumCalculated holds the hash of sclFiles[0] and is compared with the checksum
         // parameter stored on the IED. The two cid hashes further down decide whether an archive
         // already on the IED must be replaced.
         string MD5SumCalculated = string.Empty;
         string paramNameCheckSum = string.Empty;
         string paramValueCheckSum = string.Empty;
         // Becomes true only when both cid hashes are non-empty and equal. That is the case that
         // skips the upload.
         bool CiDCCFFileComparison = false;
         string PCMcidMD5SumCalculated = string.Empty;
         string IEDcidMD5SumCalculated = string.Empty;
         iedCaption = nso.Caption;
         string iedIpAddress = string.Empty;
         string iedModelLocation = string.Empty;
         string fileLocation = string.Empty;
         string TempFolderForSCL = string.Empty;
         bool iedBeginSession = false;

         try
         {
            isEndSessionNeeded = true;
            if (Thread.CurrentThread.CurrentCulture.Name != string.Empty)
            {
               ResetCulture();
            }

            if (string.IsNullOrEmpty(cultureName))
            {
               cultureName = langSupport.GetCurrentCulture(nso);
            }

            // Here the FTP client is created before the cancel check, unlike in the reads. The
            // finally block disconnects it either way.
            newFTP = new FTPClient(nso);
            if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
            {
               Log.Write("Failed to connect to IED", SeverityLevel.Warn, iedCaption);
               new PCMToolMessage("Transaction was rolled back so writing SCL to IED Cancelled", Category.Warning, "", iedCaption);
               throw new Exception(langSupport.GetMessages("100014", cultureName));
            }

            dataObject = sharedMethods.InitializeDataHelper(nso);
            // The parameterless temp folder roots both the TempZip folder for outgoing archives
            // and the upload folder used by CheckIfZipFileIsPresentInIED and Get61850Files. The
            // finally block passes it to DeleteTempFolder.
            TempFolderForSCL = sharedMethods.GetTempFolder();

            Log.Write("Setting the IPAddress", SeverityLevel.Info, iedCaption);
            iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();
            if (dataObject.IsvalidIp(iedIpAddress))
            {
               if (sharedMethods.CheckIEDInterfaces(nso, dataObject))
               {
                  Log.Write("Connecting to IED...", SeverityLevel.Info, iedCaption);
                  // On the write path only IsCommonRWEnabled decides. The IED compare flag is not
                  // consulted, unlike in the reads.
                  if (Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                  {
                     if (dataObject.CPDACommonRWObject != null)
                        this.objSCLFacade.Connection = dataObject.CPDACommonRWObject.Connection;
                  }
                  else
                  {
                     if (dataObject.IsIEDCommandSupported)
                     {
                        // Same ownership rule: with IED commands, EndSession after the write is not
                        // called.
                        isEndSessionNeeded = false;
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           if (dataObject.VardataDBConnection != null)
                           {
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                              iedBeginSession = true;
                           }
                           else
                           {
                              iedBeginSession = dataObject.BeginSessionForVardataDB(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported, true);
                              this.objSCLFacade.Connection = dataObject.VardataDBConnection;
                              this.objSCLFacade.BeginTransaction();
                           }
                        }
                     }
                     else
                     {
                        if (dataObject.CPDAAuthorityConnection != null)
                        {
                           this.objSCLFacade.Connection = dataObject.CPDAAuthorityConnection.Connection;
                           iedBeginSession = true;
                        }
                        else
                        {
                           iedBeginSession = objSCLFacade.BeginSession(dataObject.DSNMemdbVersion, iedIpAddress, dataObject.Uid,
                                                                          dataObject.Pwd, dataObject.IsIEDCommandSupported);
                           this.objSCLFacade.BeginTransaction();
                        }
                     }

                     if (!iedBeginSession || Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCancelOperation")))
                     {
                        Log.Write("Failed to connect to IED", SeverityLevel.Error, iedCaption);
                        throw new Exception(langSupport.GetMessages("100014", cultureName));
                     }
                  }

                  Log.Write("Checking the IEDVersion...", SeverityLevel.Info, iedCaption);
                  // Writing starts only after the version check passes. If it returns false,
                  // nothing is written and the session-end step at the bottom still runs.
                  if (sharedMethods.CheckIEDVersion(nso, this.objSCLFacade.Connection, dataObject, false))
                  {
                     // The IED description file supplies the names of the checksum and
                     // protocol-edition parameters through GetConnPackParamName.
                     string iedDescLocation = sharedMethods.GetLocation(nso, CPFileType.IEDDesc);
                     // Wirte SCL file
                     Log.Write("Writing SCL file Started", SeverityLevel.Info, iedCaption);
                     // Outgoing archive folder: the temp root, the project root GUID, the object
                     // GUID, then TempZip with a trailing backslash. AddZipFileToIED relies on
                     // that backslash when it appends IEC61850.zip, giving for example
                     // C:\T\<guid>\<guid>\TempZip\IEC61850.zip.
                     fileLocation = TempFolderForSCL;
                     fileLocation = fileLocation + @"\" + nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString();
                     fileLocation = fileLocation + @"\" + nso.Dso.GuidValue.ToString();
                     fileLocation += @"\TempZip\";
                     if (!System.IO.Directory.Exists(fileLocation))
                     {
                        System.IO.Directory.CreateDirectory(fileLocation);
                     }

                     /*
                     Start: To compute CheckSum for IED CCF & CID comparison
                     */
                     MD5SumCalculated = ComputeMD5CheckSum(sclFiles[0].FullName);
                     try
                     {
                        // The checksum parameter is looked up by name and the ParamValue of its
                        // first row is read. If no rows come back, an IndexOutOfRangeException
                        // results, which is turned into an error naming the missing parameter.
                        paramNameCheckSum = objSCLFacade.GetConnPackParamName(iedDescLocation, "IEC61850.CheckSumParam");
                        DataRow[] checkSumDatarow = objSCLFacade.GetIEC61850Parameter(paramNameCheckSum);
                        paramValueCheckSum = checkSumDatarow[0]["ParamValue"].ToString();
                     }
                     catch (System.IndexOutOfRangeException indexOutOfRangeException)
                     {
                        Log.Write(indexOutOfRangeException, SeverityLevel.Error, iedCaption);
                        throw new Exception("The Parameter " + paramNameCheckSum + " is not available in IED to store the CheckSum Value");
                     }
                     // Write61850ToIED comes from the CommonReadWrite tool descriptor. It only
                     // gates the case where an archive already exists on the IED and the cid files
                     // differ. On a first upload it is only logged.
                     bool Write61850ToIED = ((PCMInterfaces.Tools.CRW.IPCMCrw)nso.Kernel.GetToolDescriptorInstance("CommonReadWrite")).Write61850ToIED;
                     // Equal hashes mean the ccf matches the checksum written after the last
                     // upload, so nothing is uploaded and nothing is committed. The session is
                     // still ended at the bottom.
                     if (MD5SumCalculated == paramValueCheckSum)
                     {
                        Log.Write("No change in IEC 61850 configuration. Write61850ToIED selection in CRW is : " + Write61850ToIED.ToString(), SeverityLevel.Info, iedCaption);
                        new PCMToolMessage(langSupport.GetMessages("901062", cultureName), Category.Information, "", iedCaption);
                     }
                     else
                     {
                        try
                        {
                           // CheckIfZipFileIsPresentInIED also opens the FTP session and sets
                           // ftpSession, which AddZipFileToIED, Get61850Files and WriteFilesToIED
                           // need. It must stay the first FTP step of the write.
                           if (!CheckIfZipFileIsPresentInIED(nso, iedIpAddress, TempFolderForSCL))
                           {
                              Log.Write("IEC61850 configuration file does not exist in IED. Write61850ToIED selection in CRW is : " + Write61850ToIED.ToString(), SeverityLevel.Info, iedCaption);
                              // With protocol-edition support, the edition taken from the
                              // project's SCL is written to the IED before the archive. Edition 1
                              // is chosen when both flags are set, and neither flag set aborts
                              // with a tool exception. A false result from UpdateIEC61850Parameter
                              // only skips the log line.
                              if (dataObject.IsProtocolEditionSupported)
                              {
                                 string protocolEditionValue = string.Empty;
                                 string paramProtocolEdition = objSCLFacade.GetConnPackParamName(iedDescLocation, "61850.ProtocolEdition");

                                 bool isEd1 = false;
                                 bool isEd2 = false;
                                 sharedMethods.GetPCMSCLProtocolEdition(nso, out isEd1, out isEd2);
                                 if (isEd1 == false && isEd2 == false)
                                 {
                                    throw new DRAVEVIO.PCM.Utility.Exceptions.PCMToolException(langSupport.GetMessages("900930", cultureName), Category.Error);
                                 }
                                 if (isEd1 == true)
                                 {
                                    protocolEditionValue = "1";
                                 }
                                 else if (isEd2 == true)
                                 {
                                    protocolEditionValue = "2";
                                 }

                                 if (objSCLFacade.UpdateIEC61850Parameter(paramProtocolEdition, protocolEditionValue))
                                 {
                                    Log.Write("Written 61850 protocol edition to IED as : " + protocolEditionValue, SeverityLevel.Info);
                                 }
                              }
                              // The archive holds sclFiles[0] and sclFiles[1]. The transaction is
                              // committed only after a successful upload followed by a successful
                              // checksum update, and the checksum written is the hash of
                              // sclFiles[0].
                              if (AddZipFileToIED(nso, sclFiles, fileLocation, iedIpAddress))
                              {
                                 if (objSCLFacade.UpdateIEC61850Parameter(paramNameCheckSum, MD5SumCalculated))
                                 {
                                    Log.Write("Successfully updated the checksum", SeverityLevel.Info, iedCaption);
                                    // In common read/write mode this method commits nothing. The
                                    // shared transaction is not committed here.
                                    if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                                    {
                                       this.objSCLFacade.CommitTransaction();
                                    }
                                    Log.Write("SCL data written successfully", SeverityLevel.Info, iedCaption);
                                    new PCMToolMessage(langSupport.GetMessages("901063", cultureName), Category.Information, "", iedCaption);
                                 }
                              }
                           }
                           else
                           {
                              // sclFiles[1] is treated as the project's cid file. The IED's
                              // current archive is downloaded and unpacked to find the IED's own
                              // cid and ccf files.
                              string PCMCIDFileName = sclFiles[1].FullName;
                              FileInfo ccfFile = null;
                              FileInfo IEDCIDFileName = null;
                              iedModelLocation = sharedMethods.GetLocation(nso, CPFileType.IEDModel);
                              Get61850Files(nso, out ccfFile, out IEDCIDFileName, iedIpAddress, TempFolderForSCL);
                              string IEDcidFileName = IEDCIDFileName != null ? IEDCIDFileName.FullName : string.Empty;
                              string ccfFileName = ccfFile != null ? ccfFile.FullName : string.Empty;
                              // When the IED archive held no cid file, the PCM path is used
                              // instead. The comparison below is then skipped,
                              // CiDCCFFileComparison stays false, and the write path is taken.
                              if (string.IsNullOrEmpty(IEDcidFileName))
                              {
                                 if (!string.IsNullOrEmpty(PCMCIDFileName))
                                 {
                                    IEDcidFileName = PCMCIDFileName;
                                 }
                              }
                              // Comparing the paths first lets the substitution above skip the
                              // hash step entirely.
                              if (IEDcidFileName != PCMCIDFileName)
                              {
                                 // A project file that does not end in .cid aborts the write. The
                                 // error is caught below, which cancels the transaction outside
                                 // common read/write mode.
                                 if (!string.IsNullOrEmpty(PCMCIDFileName) && PCMCIDFileName.EndsWith(".cid"))
                                 {
                                    PCMcidMD5SumCalculated = ComputeMD5CheckSum(PCMCIDFileName);
                                 }
                                 else
                                 {
                                    Log.Write("No cid file from PCM", SeverityLevel.Info, iedCaption);
                                    throw new Exception("no cid file from PCM");
                                 }

                                 // An IED file that does not end in .cid leaves its hash empty, so
                                 // the comparison below fails and the write path is taken.
                                 if (!string.IsNullOrEmpty(IEDcidFileName) && IEDcidFileName.EndsWith(".cid"))
                                 {
                                    IEDcidMD5SumCalculated = ComputeMD5CheckSum(IEDcidFileName);
                                 }

                                 // Example: two byte-identical cid files give the same
                                 // 32-character hex hash, so the upload is skipped even though the
                                 // ccf checksum differed.
                                 if (PCMcidMD5SumCalculated == IEDcidMD5SumCalculated && !string.IsNullOrEmpty(PCMcidMD5SumCalculated) && !string.IsNullOrEmpty(IEDcidMD5SumCalculated))
                                 {
                                    CiDCCFFileComparison = true;
                                 }
                              }

                              if (CiDCCFFileComparison == false)
                              {
                                 FileInfo pcmCidFile = null;
                                 FileInfo pcmCcfFile = null;
                                 if (!string.IsNullOrEmpty(IEDcidFileName))
                                 {
                                    bool proceedToWrite = true;
                                    // With the CRW option off, the differing configuration is
                                    // reported and not written. proceedToWrite becomes false only
                                    // in this branch, and the branch returns.
                                    if (Write61850ToIED == false)
                                    {
                                       proceedToWrite = false;
                                       Log.Write("IEC 61850 configuration is not written to the IED,since Write61850ToIED selection in CRW tool is : " + Write61850ToIED.ToString(), SeverityLevel.Info, iedCaption);
                                       new PCMToolMessage(langSupport.GetMessages("901064", cultureName), Category.Information, "", iedCaption);
                                       // Returns before the session-end step below, so the
                                       // transaction and session are closed here. The
                                       // finally block still restores the culture, deletes the
                                       // temp folder and disconnects FTP.
                                       if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                                       {
                                          this.objSCLFacade.CancelTransaction();
                                          if (isEndSessionNeeded)
                                          {
                                             this.objSCLFacade.EndSession();
                                          }
                                       }
                                       return;
                                    }
                                    Log.Write("IEC 61850 configuration will be written to the IED,since Write61850ToIED selection in CRW tool is : " + Write61850ToIED.ToString(), SeverityLevel.Info, iedCaption);
                                    if (proceedToWrite)
                                    {
                                       // Same protocol-edition step as for a first upload, run
                                       // before the files are sent.
                                       if (dataObject.IsProtocolEditionSupported)
                                       {
                                          string protocolEditionValue = string.Empty;
                                          string paramProtocolEdition = objSCLFacade.GetConnPackParamName(iedDescLocation, "61850.ProtocolEdition");

                                          bool isEd1 = false;
                                          bool isEd2 = false;
                                          sharedMethods.GetPCMSCLProtocolEdition(nso, out isEd1, out isEd2);
                                          if (isEd1 == false && isEd2 == false)
                                          {
                                             throw new DRAVEVIO.PCM.Utility.Exceptions.PCMToolException(langSupport.GetMessages("900930", cultureName), Category.Error);
                                          }
                                          if (isEd1 == true)
                                          {
                                             protocolEditionValue = "1";
                                          }
                                          else if (isEd2 == true)
                                          {
                                             protocolEditionValue = "2";
                                          }

                                          if (objSCLFacade.UpdateIEC61850Parameter(paramProtocolEdition, protocolEditionValue))
                                          {
                                             Log.Write("Written 61850 protocol edition to IED as : " + protocolEditionValue, SeverityLevel.Info);
                                          }
                                       }
                                       // In this method sclFiles[0] is used as the ccf file and
                                       // sclFiles[1] as the cid file. The checksum above is
                                       // therefore taken over the ccf file.
                                       pcmCcfFile = sclFiles[0];
                                       pcmCidFile = sclFiles[1];

                                       bool status = false;
                                       // Both entries must be present. If either is null, an error
                                       // is shown and status stays false, so no checksum update
                                       // and no commit follow.
                                       if (pcmCidFile != null && pcmCcfFile != null)
                                       {
                                          // WriteFilesToIED zips the cid and ccf next to the cid
                                          // file and uploads the archive to the IED's Tools
                                          // folder. It deletes both source files, and throws when
                                          // the upload fails or no FTP session is open.
                                          status = WriteFilesToIED(nso, pcmCidFile, pcmCcfFile);
                                       }
                                       else
                                       {
                                          new PCMToolMessage(langSupport.GetMessages("900921", cultureName), Category.Error, "", iedCaption);
                                          Log.Write("Failed to get the ccf or cid file", SeverityLevel.Error, iedCaption);
                                       }

                                       if (status)
                                       {
                                          // The stored checksum changes only after a successful
                                          // upload. A failed upload leaves the old value, so the
                                          // next write finds a difference again.
                                          if (objSCLFacade.UpdateIEC61850Parameter(paramNameCheckSum, MD5SumCalculated))
                                          {
                                             Log.Write("Successfully updated the checksum", SeverityLevel.Info, iedCaption);

                                             if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                                             {
                                                this.objSCLFacade.CommitTransaction();
                                             }
                                             Log.Write("SCL data written successfully", SeverityLevel.Info, iedCaption);
                                             new PCMToolMessage(langSupport.GetMessages("901063", cultureName), Category.Information, "", iedCaption);
                                          }
                                       }
                                    }
                                 }
                              }
                              else
                              {
                                 // The cid files are identical: nothing is written or committed,
                                 // and the checksum parameter keeps its old value.
                                 Log.Write("cid files from PCM and IED are same", SeverityLevel.Info, iedCaption);
                                 new PCMToolMessage(langSupport.GetMessages("900587", cultureName), Category.Information, "", iedCaption);
                              }
                           }

                        }
                        catch (InvalidOperationException ioe)
                        {
                           Log.Write(ioe, SeverityLevel.Error, iedCaption);
                           // An InvalidOperationException whose message contains "no access" is
                           // mapped to a localized message; any other is rethrown as a plain
                           // Exception with the same text. These new exceptions skip the sibling
                           // handler below and reach the outer general handler, which cancels the
                           // transaction and ends the session.
                           if (ioe.Message.Contains("no access"))
                           {
                              throw new Exception(langSupport.GetMessages("900581", cultureName));
                           }
                           else
                           {
                              throw new Exception(ioe.Message);
                           }
                        }
                        catch (Exception exp)
                        {
                           // Other failures cancel the transaction here, outside common read/write
                           // mode. They are then rethrown as a plain Exception carrying either the
                           // mapped message or the original text.
                           if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                           {
                              this.objSCLFacade.CancelTransaction();
                           }
                           Log.Write(exp, SeverityLevel.Error, iedCaption);
                           if (exp.Message.Contains("no access"))
                           {
                              throw new Exception(langSupport.GetMessages("900581", cultureName));
                           }
                           else
                           {
                              throw new Exception(exp.Message);
                           }
                        }
                     }
                  }


                  // Normal exit: outside common read/write mode, the session is ended unless IED
                  // command support cleared isEndSessionNeeded. This also runs after a failed
                  // version check and after the no-change and identical-cid paths, none of which
                  // commit.
                  if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
                  {
                     if (isEndSessionNeeded)
                     {
                        this.objSCLFacade.EndSession();
                     }
                  }
               }
               else
               {
                  throw new Exception(langSupport.GetMessages("800587", cultureName));
               }
            }
            else
            {
               Log.Write("Not a valid IP Address", SeverityLevel.Warn, iedCaption);
               throw new Exception(langSupport.GetMessages("100016", cultureName));
            }
         }
         catch (TechKeyMismatchException tcme)
         {
            // The write-side handlers check only IsCommonRWEnabled when deciding whether to close
            // the transaction and session.
            Log.Write(tcme, SeverityLevel.Error, iedCaption);

            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
            {
               this.objSCLFacade.CancelTransaction();
               if (isEndSessionNeeded)
               {
                  this.objSCLFacade.EndSession();
               }
            }
            new PCMToolMessage(tcme.Message, Category.Error, "", iedCaption);
            new PCMToolMessage(langSupport.GetMessages("900594", cultureName), Category.Information, "", iedCaption);
            throw;
         }
         catch (IEDVersionMismatchException iedVersionMismatch)
         {
            Log.Write(iedVersionMismatch, SeverityLevel.Error, iedCaption);
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            new PCMToolMessage(iedVersionMismatch.Message, Category.Error, "", iedCaption);
            new PCMToolMessage(langSupport.GetMessages("800584", cultureName), Category.Error, "", iedCaption);
            throw;
         }
         catch (HandshakeFailureException handshakeExp)
         {
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            // As in the reads, a handshake failure is reported and swallowed, so the write returns
            // normally.
            Log.Write(handshakeExp.Message, SeverityLevel.Info, nso.Caption);
            new PCMToolMessage(handshakeExp.Message, Category.Error);
         }
         catch (Exception exp)
         {
            // Besides cancelling the transaction, the general write handler ends the facade
            // session regardless of isEndSessionNeeded. For IED-command devices it also ends the
            // dataObject sessions.
            if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
            {
               this.objSCLFacade.CancelTransaction();
               this.objSCLFacade.EndSession();
               if (dataObject.IsIEDCommandSupported)
               {
                  dataObject.EndSessionForAllDB();
                  sharedMethods.ClearSessionManagement(nso);
               }
            }
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            new PCMToolMessage(exp.Message, Category.Error, "", iedCaption);
            throw;
         }
         finally
         {
            if (setCulture != null)
            {
               Thread.CurrentThread.CurrentCulture = setCulture;
            }
            // The temp folder is handed to DeleteTempFolder on every exit, after the culture has
            // been restored.
            sharedMethods.DeleteTempFolder(TempFolderForSCL);

            if (newFTP != null)
            {
               newFTP.Disconnect();
               newFTP = null;
               // The flag is reset together with the client, so the next write has to open a new
               // session through CheckIfZipFileIsPresentInIED.
               ftpSession = false;
            }
         }
      }

      /// <summary>
      /// This function removes LNs of datasets.
      /// </summary>
      /// <param name="newLNs"></param>
      /// <param name="iedModifiedSCLModel"></param>
      private void RemoveDataSetsofLNs(List<string> newLNs, ISCLModel iedModifiedSCLModel)
      {
         string lnClass = string.Empty;
         string lnInst = string.Empty;
         string lnPrefix = string.Empty;
         string refLNToDataset = string.Empty;

         // Walks every IED and every server access point, but only looks at the datasets in LN0 of
         // logical device LD0. All collections here are one-based.
         for (int iedInScl = 1; iedInScl <= iedModifiedSCLModel.IEDs.Count; iedInScl++)
         {
            for (int iAP = 1; iAP <= ((SCLIED)iedModifiedSCLModel.IEDs.get_IED(iedInScl)).AccessPoints.Count; iAP++)
            {
               if (((SCLIED)iedModifiedSCLModel.IEDs.get_IED(iedInScl)).AccessPoints.get_AccessPoint(iAP).IsServer)
               {
                  SCLDataSets newDSs = ((SCLIED)iedModifiedSCLModel.IEDs.get_IED(iedInScl)).get_LDevice("LD0").LN0.DataSets;

                  for (int ids = 1; ids <= newDSs.Count; ids++)
                  {
                     for (int idsEntry = 1; idsEntry <= ((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.Count; idsEntry++)
                     {
                        lnClass = ((SCLDataSetEntry)((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.get_DataSetEntry(idsEntry)).RefLN.Class;
                        lnInst = ((SCLDataSetEntry)((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.get_DataSetEntry(idsEntry)).RefLN.Inst;
                        lnPrefix = ((SCLDataSetEntry)((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.get_DataSetEntry(idsEntry)).RefLN.Prefix;
                        // The key is LN class, then instance, then prefix. For example, MMXU, 2
                        // and A give MMXU2A, and that string must match an entry in newLNs
                        // exactly.
                        refLNToDataset = lnClass + lnInst + lnPrefix;

                        if (newLNs.Contains(refLNToDataset))
                        {
                           ((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.Remove(idsEntry);
                           // Removing an entry moves the next one into its position, so the index
                           // steps back to examine it. With entries 1 to 3 and entry 2 removed,
                           // the loop rechecks position 2, which now holds the old entry 3.
                           idsEntry--;
                        }
                     }
                     // A dataset left with no entries, whether emptied here or already empty, is
                     // removed, with the same step-back so the following dataset is not skipped.
                     if (((SCLDataSet)newDSs.get_DataSet(ids)).DataSetEntries.Count == 0)
                     {
                        newDSs.Remove(ids);
                        ids--;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Reset temporary current Culture
      /// </summary>
      private void ResetCulture()
      {
         // Saves a new CultureInfo built from the current culture's name. The thread is then
         // switched to the invariant culture, whose name is the empty string.
         setCulture = new System.Globalization.CultureInfo(System.Threading.Thread.CurrentThread.CurrentCulture.Name);
         System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo(string.Empty);

      }

      /// <summary>
      /// This function computes MD5 Checksum of the file.
      /// </summary>
      /// <param name="fileToCalculateMD5Checksum">File for which the Manipulation Detection Checksum is to be found</param>
      /// <returns></returns>
      private string ComputeMD5CheckSum(string fileToCalculateMD5Checksum)
      {
         // Hashes the whole file with MD5 and formats the 16 bytes as 32 lower-case hex characters
         // without separators; for example, bytes 0A 1B become 0a1b. This string is compared as-is
         // with the checksum parameter read from the IED, so a stored value in another format
         // would not match.
         using (var md5Provider = new MD5CryptoServiceProvider())
         {
            var fileStream = File.OpenRead(fileToCalculateMD5Checksum);
            var computedHash = md5Provider.ComputeHash(fileStream);
            fileStream.Close();
            md5Provider.Clear();
            return BitConverter.ToString(computedHash).Replace("-", "").ToLower();
         }
      }

      /// <summary>
      /// This function computes MD5 Checksum of the combined files.
      /// </summary>
      /// <param name="cidFile">cid file for which the checksum is to be found</param>
      /// <param name="ccfFile">ccf file for which the checksum is to be found</param>
      /// <returns></returns>
      private string ComputeMD5CheckSum(string cidFile, string ccfFile)
      {
         // Builds a combined checksum. It hashes the ccf, then the cid, joins the two 16-byte
         // hashes into 32 bytes in that order, and hashes those again into one 32-character
         // lower-case hex string. Swapping the two files changes the result.
         using (var md5Provider = new MD5CryptoServiceProvider())
         {
            var cidStream = File.OpenRead(cidFile);
            var ccfStream = File.OpenRead(ccfFile);
            var ccfComputedHash = md5Provider.ComputeHash(ccfStream);
            var cidComputedHash = md5Provider.ComputeHash(cidStream);
            byte[] combineByte = new byte[ccfComputedHash.Length + cidComputedHash.Length];
            Array.ConstrainedCopy(ccfComputedHash, 0, combineByte, 0, ccfComputedHash.Length);
            Array.ConstrainedCopy(cidComputedHash, 0, combineByte, ccfComputedHash.Length, cidComputedHash.Length);

            cidStream.Close();
            ccfStream.Close();

            var computedHash = md5Provider.ComputeHash(combineByte);
            md5Provider.Clear();
            return BitConverter.ToString(computedHash).Replace("-", "").ToLower();
         }
      }

      /// <summary>
      /// This function writes the CID and CCF files to IEDs
      /// </summary>
      /// <param name="nso"></param>
      /// <param name="cidFile"></param>
      /// <param name="ccfFile"></param>
      /// <returns></returns>
      private bool WriteFilesToIED(IPCMNavigatorStructureObject nso, FileInfo cidFile, FileInfo ccfFile)
      {
         // Returns true only after a successful upload. Every failure path throws instead, so
         // callers never see false returned normally.
         bool bWriteStatus = false;
         string filePath = string.Empty;
         string iedIpAddress = string.Empty;
         List<string> filesToZip = new List<string>();
         try
         {
            iedIpAddress = nso.Dso.GetPropertyValue("IP").ToString();
            // The directory part is cut from the cid path by removing everything from the first
            // occurrence of the file name. The archive is therefore built next to the cid file;
            // for example, C:\T\a.cid gives C:\T\ and C:\T\IEC61850.zip.
            filePath = cidFile.ToString().Remove(cidFile.ToString().IndexOf(cidFile.Name));
            filesToZip.Add(cidFile.FullName);
            filesToZip.Add(ccfFile.FullName);

            ZipMultipleFiles(filePath + "IEC61850.zip", filesToZip);

            // Without an FTP session opened by CheckIfZipFileIsPresentInIED, nothing is sent, the
            // status stays false, and the localized upload error is thrown.
            if (ftpSession)
            {
               bWriteStatus = newFTP.PutFile("IEC61850.zip", filePath, "Tools");
            }
            if (!bWriteStatus)
            {
               throw new Exception(langSupport.GetMessages("100043", cultureName));
            }
         }
         catch (Exception exp)
         {
            bWriteStatus = false;
            Log.Write(exp, SeverityLevel.Error, nso.Caption);
            throw;
         }
         finally
         {

            // Both source files are deleted on every exit, success or failure. The archive itself
            // is not in the list, so it is not deleted here.
            if (filesToZip.Count > 0)
            {
               foreach (string fileName in filesToZip)
               {
                  if (System.IO.File.Exists(fileName))
                  {
                     System.IO.File.Delete(fileName);
                  }
               }
            }
         }

         return bWriteStatus;
      }

      /// <summary>
      /// This function creares a Zip file from the given files.
      /// </summary>
      /// <param name="zipFileName"></param>
      /// <param name="filesToZip"></param>
      private void ZipMultipleFiles(string zipFileName, List<string> filesToZip)
      {
         try
         {
            // An archive of the same name left from an earlier write is deleted before the new one
            // is created.
            if (File.Exists(zipFileName))
            {
               File.Delete(zipFileName);
            }
            using (ZipOutputStream strmOut = new ZipOutputStream(File.Create(zipFileName)))
            {
               // Compression level 5 on SharpZipLib's scale of 0 to 9. Each file is read whole
               // into memory and stored under its bare file name, with no folder path inside the
               // archive.
               strmOut.SetLevel(5);
               foreach (string fileToZip in filesToZip)
               {
                  FileStream fileStream = File.OpenRead(fileToZip);
                  byte[] buffer = new byte[fileStream.Length];
                  fileStream.Read(buffer, 0, buffer.Length);
                  strmOut.PutNextEntry(new ZipEntry(Path.GetFileName(fileToZip)));
                  strmOut.Write(buffer, 0, buffer.Length);
                  fileStream.Close();
               }
               // Finish writes the zip's central directory after the last entry, before the stream
               // is closed.
               strmOut.Finish();
               strmOut.Close();
            }
         }
         catch (Exception exp)
         {
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            throw;
         }
      }
   
      /// <summary>
      /// This function exports cid file from SCL Model.
      /// </summary>
      /// <param name="nso"></param>
      /// <param name="sclModel"></param>
      /// <param name="tempFolderForSCL"></param>
      /// <returns></returns>
      private FileInfo ExportCIDFromSCLModel(IPCMNavigatorStructureObject nso, SCLModelClass sclModel, string tempFolderForSCL)
      {
         FileInfo cidFileInfo = null;
         string cidFilePath = string.Empty;
         SCLExportClass exportObj = null;

         try
         {
            string pcmIEDKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
            SCLIED ied = new SCLIEDClass();

            // Finds the IED whose name equals the object's SCLTechnicalKey. When none matches, the
            // export runs on the empty IED object created above.
            for (int i = 1; i <= sclModel.IEDs.Count; i++)
            {
               if (sclModel.IEDs.get_IED(i).Name == pcmIEDKey)
               {
                  ied = sclModel.IEDs.get_IED(i);
                  break;
               }
            }

            // The output path is the temp folder, a backslash, the key and .cid; for example, key
            // IED1 in C:\T gives C:\T\IED1.cid.
            cidFilePath = @tempFolderForSCL + "\\" + pcmIEDKey + ".cid";
            cidFileInfo = new FileInfo(cidFilePath);

            exportObj = new SCLExportClass();
            exportObj.model = (SCLModel)sclModel;
            exportObj.ExportCIDISSServer(ied, cidFilePath);
         }
         catch (Exception exp)
         {
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            new PCMToolMessage(exp.Message, Category.Error, "", iedCaption);
            throw;
         }
         finally
         {
            // The export object is a COM wrapper and is released explicitly in finally, whether or
            // not the export succeeded.
            if (exportObj != null && Marshal.IsComObject(exportObj))
               Marshal.ReleaseComObject(exportObj);
         }

         return cidFileInfo;
      }

      /// <summary>
      /// This function exports ccf file from SCL Model
      /// </summary>
      /// <param name="nso"></param>
      /// <param name="sclModel"></param>
      /// <param name="tempFolderForSCL"></param>
      /// <returns></returns>
      private FileInfo ExportCCFFromSCLModel(IPCMNavigatorStructureObject nso, SCLModelClass sclModel, string tempFolderForSCL)
      {
         FileInfo ccfFileInfo = null;
         string ccfFilePath = string.Empty;
         SCLExportClass exportObj = null;

         try
         {
            string pcmIEDKey = nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString();
            SCLIED ied = new SCLIEDClass();

            for (int i = 1; i <= sclModel.IEDs.Count; i++)
            {
               if (sclModel.IEDs.get_IED(i).Name == pcmIEDKey)
               {
                  ied = sclModel.IEDs.get_IED(i);
                  break;
               }
            }

            // Same lookup and naming as the cid export, with the .ccf extension.
            ccfFilePath = @tempFolderForSCL + "\\" + pcmIEDKey + ".ccf";
            ccfFileInfo = new FileInfo(ccfFilePath);

            exportObj = new SCLExportClass();
            exportObj.model = (SCLModel)sclModel;
            // The ccf export uses the IED's first access point, so the IED must have at least one.
            exportObj.ExportCCFServerStructGSE(ied, ccfFilePath, ied.AccessPoints.get_AccessPoint(1));
         }
         catch (Exception exp)
         {
            Log.Write(exp, SeverityLevel.Error, iedCaption);
            new PCMToolMessage(exp.Message, Category.Error, "", iedCaption);
            throw;
         }
         finally
         {
            if (exportObj != null && Marshal.IsComObject(exportObj))
            {
               Marshal.ReleaseComObject(exportObj);
            }
         }
         return ccfFileInfo;
      }

      /// <summary>
      /// Copies the horizontal communication of LLN0 from the IED model to the LNs of the matching LDs.
      /// </summary>
      /// <param name="pcmSCLIED"></param>
      /// <param name="iedSCLModel"></param>
      private void CreateLNs(SCLIED pcmSCLIED, SCLModelClass iedSCLModel, IPCMNavigatorStructureObject nso)
      {
         // Only server access points of the project IED are visited, and a logical device is
         // handled only if an LD with the same instance exists in the IED model under the same IED
         // name.
         for (int i = 1; i <= pcmSCLIED.AccessPoints.Count; i++)
         {
            if (pcmSCLIED.AccessPoints.get_AccessPoint(i).IsServer)
            {
               SCLAccessPoint accessPoint = (SCLAccessPoint)pcmSCLIED.AccessPoints.get_AccessPoint(i);

               for (int j = 1; j <= accessPoint.LDevices.Count; j++)
               {
                  string LDName = accessPoint.LDevices.get_LDevice(j).Inst;
                  //IF LD is present in IED (selected from CTC) then look for LNs
                  if (FindLogicalDevice(LDName, iedSCLModel.get_IED(pcmSCLIED.Name)))
                  {
                     for (int k = 1; k <= accessPoint.LDevices.get_LDevice(j).LNInstances.Count; k++)
                     {
                        ISCLLN accessPointLN = accessPoint.LDevices.get_LDevice(j).LNInstances.get_LNInstance(k);
                        string lnName = accessPoint.LDevices.get_LDevice(j).LNInstances.get_LNInstance(k).Name;

                        for (int l = 1; l <= iedSCLModel.get_IED(pcmSCLIED.Name).get_LDevice(LDName).LNInstances.Count; l++)
                        {
                           ISCLLN IEDln = iedSCLModel.get_IED(pcmSCLIED.Name).get_LDevice(LDName).LNInstances.get_LNInstance(l);
                           string IEDLNName = iedSCLModel.get_IED(pcmSCLIED.Name).get_LDevice(LDName).LNInstances.get_LNInstance(l).Name;


                           // Only the project LN named LLN0 is changed. For every LN of the
                           // matching IED-model device, CopyHorizontalCommunication runs with that
                           // LN as source and LLN0 as target, and each call starts by clearing the
                           // target's inputs. Other LNs are walked without change.
                           if (lnName == "LLN0")
                           {
                              this.CopyHorizontalCommunication(IEDln, accessPointLN, iedSCLModel, nso);
                           }
                        }

                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// Merges each project IED whose name does not contain OPC into the IED model. A missing IED
      /// is copied whole and an existing one is updated. With overWrite set, the LD0 datasets of
      /// every IED in the IED model are removed before each such project IED is processed.
      /// </summary>
      private void ModifyIEDSCLModel(SCLModelClass pcmSCLModel, SCLModelClass iedSCLModel,
                                     bool overWrite, List<string> datasetToBeRemoved, IPCMNavigatorStructureObject nso)
      {
         for (int i = 1; i <= pcmSCLModel.IEDs.Count; i++)
         {
            if (!pcmSCLModel.IEDs.get_IED(i).Name.Contains("OPC"))
            {
               if (overWrite)
               {
                  RemoveDatasets(iedSCLModel);
               }

               if (!(IsIEDExist(pcmSCLModel.IEDs.get_IED(i), iedSCLModel)))
               {
                  this.CopyIEDToSCLModel(pcmSCLModel.IEDs.get_IED(i), iedSCLModel, overWrite, nso);
               }
               else
               {
                  this.UpdateIEDToSCLModel(pcmSCLModel.IEDs.get_IED(i), iedSCLModel, overWrite, datasetToBeRemoved, nso);
               }
            }
         }
      }

      /// <summary>
      /// Removes from the IED model every IED whose name does not appear in the project model.
      /// </summary>
      private void DeleteIED(SCLModelClass pcmSCLModel, SCLModelClass iedSCLModel)
      {
         for (int i = 1; i <= iedSCLModel.IEDs.Count; i++)
         {
            if (!(IsIEDExist(iedSCLModel.IEDs.get_IED(i), pcmSCLModel)))
            {
               // Removing while iterating forward shifts later IEDs down one place, so the index
               // is stepped back here.
               this.DeleteIEDfromIEDModel(iedSCLModel.IEDs.get_IED(i), iedSCLModel);
               i--;
            }
         }
      }

      /// <summary>
      /// Adds the project IED by name and type, merges LN types, then rebuilds each server access
      /// point with its logical devices and nodes; client access points are not copied. For each
      /// server access point, datasets and control blocks of LD0 are then copied, so that point
      /// must hold LD0.
      /// </summary>
      private void CopyIEDToSCLModel(ISCLIED pcmIED, SCLModelClass iedSCLModel, bool overWrite, IPCMNavigatorStructureObject nso)
      {
         iedSCLModel.IEDs.Add(pcmIED.Name, pcmIED.TypeName);
         ISCLIED Ied = iedSCLModel.get_IED(pcmIED.Name);

         //Copy the LNType to the ied model.
         CopyLNTypes((SCLModelClass)pcmIED.Model, iedSCLModel);

         string ldname, ldinsname, ldtype;
         SCLAccessPoint srcAp, destAp;

         for (int apindex = 1; apindex <= pcmIED.AccessPoints.Count; apindex++)
         {
            if (pcmIED.AccessPoints.get_AccessPoint(apindex).IsServer)//Skip Client GOOSE stuff because IED does not support it
            {
               srcAp = (SCLAccessPoint)pcmIED.AccessPoints.get_AccessPoint(apindex);
               destAp = Ied.AccessPoints.AddAccessPointServer(srcAp.Name);
               for (int ldindex = 1; ldindex <= srcAp.LDevices.Count; ldindex++)
               {
                  ldname = srcAp.LDevices.get_LDevice(ldindex).Inst;
                  ldinsname = srcAp.LDevices.get_LDevice(ldindex).Inst;
                  ldtype = srcAp.LDevices.get_LDevice(ldindex).LN0.LNType.Name;
                  destAp.LDevices.Add(ldinsname, ldtype);
                  SCLLDevice destLD = Ied.get_LDevice(ldname);
                  for (int lnindex = 1; lnindex <= srcAp.LDevices.get_LDevice(ldindex).LNInstances.Count; lnindex++)
                  {
                     ISCLLN lnins = srcAp.LDevices.get_LDevice(ldindex).LNInstances.get_LNInstance(lnindex);
                     string lnType = (pcmIED.get_LDevice(ldname).get_LN(lnins.Name).LNType as SCLLNType).Name;
                     string lnInst = pcmIED.get_LDevice(ldname).get_LN(lnins.Name).Inst;
                     string lnPrefix = pcmIED.get_LDevice(ldname).get_LN(lnins.Name).Prefix;
                     // An LN whose type equals the LN0 type of its device is not added again.
                     // CopyDODA still runs for it, looking it up by name in the new device.
                     if (ldtype != lnType)
                     {
                        destLD.LNInstances.Add(lnType, lnInst, lnPrefix);
                     }
                     CopyDODA((SCLLN)destLD.get_LN(lnins.Name), (SCLLN)pcmIED.get_LDevice(ldname).get_LN(lnins.Name));
                  }
               }
               SCLLDevice destLD0 = Ied.get_LDevice("LD0");
               CopyDataSets(destLD0.LN0.DataSets, pcmIED.get_LDevice("LD0").LN0.DataSets, "LD0");
               CopyGSEControls(destLD0.LN0.GSEControls, pcmIED.get_LDevice("LD0").LN0.GSEControls);
               CopySampledValueControls(destLD0.LN0.SampledValueControls, pcmIED.get_LDevice("LD0").LN0.SampledValueControls);
               CopyReportControls(destLD0.LN0.ReportControls, pcmIED.get_LDevice("LD0").LN0.ReportControls); //with report Control''
               CopyLogicControls(destLD0.LN0.LogControls, pcmIED.get_LDevice("LD0").LN0.LogControls); //with log control
               // Only the description of the setting control is carried over.
               destLD0.LN0.SettingControl.Description = pcmIED.get_LDevice("LD0").LN0.SettingControl.Description;
            }
         }
      }

      /// <summary>
      /// Adds each project LN type that is missing by name from the IED model, with its class and
      /// description. Types that already exist keep their current definition, even when the
      /// project's differs.
      /// </summary>
      private void CopyLNTypes(SCLModelClass pcmSCLModel, SCLModelClass iedSCLModel)
      {
         bool isLNTypepresent = false;
         for (int i = 1; i <= pcmSCLModel.LNTypes.Count; i++)
         {
            isLNTypepresent = false;
            string lnTypeName = pcmSCLModel.LNTypes.get_LNType(i).Name;
            string lnTypeClass = pcmSCLModel.LNTypes.get_LNType(i).Class;
            string lnTypeDesc = pcmSCLModel.LNTypes.get_LNType(i).Description;
            for (int j = 1; j <= iedSCLModel.LNTypes.Count; j++)
            {
               if (lnTypeName == iedSCLModel.LNTypes.get_LNType(j).Name)
               {
                  isLNTypepresent = true;
                  break;
               }
            }

            if (!isLNTypepresent)
            {
               iedSCLModel.LNTypes.Add(lnTypeName, lnTypeClass, lnTypeDesc);
            }
         }
      }

      /// <summary>
      /// Updates an IED that already exists, for each target IED of the same name and each server
      /// access point of the project IED. LNs found by name are replaced only with overWrite,
      /// except LLN0 and LPHD, whose data objects are copied for devices other than LD0. LNs not
      /// found are added, and without overWrite their keys are collected in datasetToBeRemoved.
      /// Logical devices missing in the target are added with all their LNs.
      /// </summary>
      private void UpdateIEDToSCLModel(ISCLIED pcmIED, SCLModelClass sclModel,
                                       bool overWrite, List<string> datasetToBeRemoved
                                       , IPCMNavigatorStructureObject nso)
      {
         SCLAccessPoint sourceAccessPoint;

         string LDInst = "LD0";

         for (int iedIndex = 1; iedIndex <= sclModel.IEDs.Count; iedIndex++)
         {
            // The body runs for every target index within the target model's IED count.
            if (!(sclModel.IEDs.Count < iedIndex))
            {
               if (pcmIED.Name == sclModel.IEDs.get_IED(iedIndex).Name)
               {
                  for (int apIndex = 1; apIndex <= pcmIED.AccessPoints.Count; apIndex++)
                  {
                     if (pcmIED.AccessPoints.get_AccessPoint(apIndex).IsServer)
                     {
                        sourceAccessPoint = (SCLAccessPoint)pcmIED.AccessPoints.get_AccessPoint(apIndex);
                        SCLLDevice destLD0 = (sclModel.IEDs.get_IED(iedIndex)).get_LDevice(LDInst);

                        for (int ldIndex = 1; ldIndex <= sourceAccessPoint.LDevices.Count; ldIndex++)
                        {
                           string LDName = sourceAccessPoint.LDevices.get_LDevice(ldIndex).Inst;

                           //IF LD is present in IED (selected from CTC) then look for LNs
                           if (FindLogicalDevice(LDName, (sclModel.IEDs.get_IED(iedIndex))))
                           {
                              SCLLDevice targetLD = sclModel.IEDs.get_IED(iedIndex).get_LDevice(LDName);

                              for (int sourceLNIndex = 1; sourceLNIndex <= sourceAccessPoint.LDevices.get_LDevice(ldIndex).LNInstances.Count; sourceLNIndex++)
                              {
                                 ISCLLN sourceLN = sourceAccessPoint.LDevices.get_LDevice(ldIndex).LNInstances.get_LNInstance(sourceLNIndex);
                                 int targetLNPosition = -1;

                                 if (FindLogicalNode(sourceLN.Name, targetLD, out targetLNPosition))
                                 {
                                    //Logical nodes (excluding LLN0, LDHD) has Logical Node types which are prefixed with IED name.
                                    string lnType = (pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).LNType as SCLLNType).Name;
                                    string lnInst = pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).Inst;
                                    string lnPrefix = pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).Prefix;

                                    if (sourceLN.Name != "LLN0" && !sourceLN.Name.Contains("LPHD"))
                                    {
                                       if (overWrite)
                                       {
                                          // Replacing means removing the old LN at its found
                                          // position and adding a fresh one of the project's type.
                                          // Whatever the IED-side LN held is gone before CopyDODA
                                          // fills the new one from the project.
                                          targetLD.LNInstances.Remove(targetLNPosition);
                                          targetLD.LNInstances.Add(lnType, lnInst, lnPrefix);
                                          CopyDODA((SCLLN)targetLD.get_LN(sourceLN.Name), (SCLLN)pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name));
                                       }
                                    }
                                    // LDHD data need to copy always since LDHD is common for all IEDs and it's data can be different for each IED
                                    else if ((sourceLN.Name == "LLN0" || sourceLN.Name.Contains("LPHD")) && (LDName != "LD0" && LDName != ""))
                                    {
                                       CopyDODA((SCLLN)targetLD.get_LN(sourceLN.Name), (SCLLN)pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name));
                                    }
                                 }
                                 else
                                 {
                                    //Adding the extra LN types required this method is called after copyLNTypes.
                                    CopyLNTypes((SCLModelClass)pcmIED.Model, sclModel);
                                    string lnType = (pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).LNType as SCLLNType).Name;
                                    string lnInst = pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).Inst;
                                    string lnPrefix = pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).Prefix;
                                    string sLNClass = pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name).Class;
                                    // This key is class + inst + prefix, the same concatenation
                                    // order RemoveDataSetsofLNs builds. For example "PTOC"
                                    // + "1" + "" gives "PTOC1". Both places must use the same
                                    // order or the lookup never matches.
                                    string lrefLNToDataSet = sLNClass + lnInst + lnPrefix;

                                    targetLD.LNInstances.Add(lnType, lnInst, lnPrefix);
                                    // Without overWrite, the key of each newly added LN is
                                    // recorded once; a key already in the list is not added again.
                                    if (!overWrite)
                                    {
                                       if (!datasetToBeRemoved.Contains(lrefLNToDataSet))
                                          datasetToBeRemoved.Add(lrefLNToDataSet);
                                    }
                                    CopyDODA((SCLLN)targetLD.get_LN(sourceLN.Name), (SCLLN)pcmIED.get_LDevice(LDName).get_LN(sourceLN.Name));
                                 }
                              }
                           }
                           else
                           {
                              // The logical device is missing in the target. LN types are merged
                              // first, then the device is added under the access point of the same
                              // name, but only if that access point is a server.
                              CopyLNTypes((SCLModelClass)pcmIED.Model, sclModel);
                              if (sclModel.IEDs.get_IED(iedIndex).get_AccessPoint(sourceAccessPoint.Name).IsServer)
                              {
                                 SCLAccessPoint destAccessPoint = (SCLAccessPoint)sclModel.IEDs.get_IED(iedIndex).get_AccessPoint(sourceAccessPoint.Name);

                                 string LN0Inst = sourceAccessPoint.LDevices.get_LDevice(ldIndex).Inst;
                                 string LN0Type = (sourceAccessPoint.LDevices.get_LDevice(ldIndex).LN0.LNType as SCLLNType).Name;
                                 destAccessPoint.LDevices.Add(LN0Inst, LN0Type);
                                 SCLLDevice targetedLD = destAccessPoint.get_LDevice(LN0Inst);

                                 for (int nodeIndex = 1; nodeIndex <= sourceAccessPoint.LDevices.get_LDevice(ldIndex).LNInstances.Count; nodeIndex++)
                                 {

                                    ISCLLN sourceLn = sourceAccessPoint.LDevices.get_LDevice(ldIndex).LNInstances.get_LNInstance(nodeIndex);

                                    string lnType = (sourceAccessPoint.get_LDevice(LDName).get_LN(sourceLn.Name).LNType as SCLLNType).Name;
                                    string lnInst = sourceAccessPoint.get_LDevice(LDName).get_LN(sourceLn.Name).Inst;
                                    string lnPrefix = sourceAccessPoint.get_LDevice(LDName).get_LN(sourceLn.Name).Prefix;
                                    if (LN0Type != lnType)
                                    {
                                       targetedLD.LNInstances.Add(lnType, lnInst, lnPrefix);
                                    }

                                    CopyDODA((SCLLN)targetedLD.get_LN(sourceLn.Name), (SCLLN)sourceAccessPoint.get_LDevice(LDName).get_LN(sourceLn.Name));
                                 }


                              }
                           }
                        }

                        // With overWrite, the LD0 datasets and control blocks are merged into the
                        // target after all devices have been processed. Without it, they are left
                        // as they are.
                        if (overWrite)
                        {
                           CopyDataSets(destLD0.LN0.DataSets, pcmIED.get_LDevice(LDInst).LN0.DataSets, LDInst);
                           CopyReportControls(destLD0.LN0.ReportControls, pcmIED.get_LDevice(LDInst).LN0.ReportControls); //with report Control''
                           CopyLogicControls(destLD0.LN0.LogControls, pcmIED.get_LDevice(LDInst).LN0.LogControls); //with log control
                           CopyGSEControls(destLD0.LN0.GSEControls, pcmIED.get_LDevice(LDInst).LN0.GSEControls);
                           CopySampledValueControls(destLD0.LN0.SampledValueControls, pcmIED.get_LDevice(LDInst).LN0.SampledValueControls);
                           destLD0.LN0.SettingControl.Description = pcmIED.get_LDevice(LDInst).LN0.SettingControl.Description;
                        }
                     }
                  }
               }

               // Independently of the name match above, any target IED named after the object's
               // SCLTechnicalKey is pruned. LNs in its LD0 that the project LD0 lacks are removed,
               // as are logical devices that the project IED lacks.
               if (nso.Dso.GetPropertyValue("SCLTechnicalKey").ToString().Equals(sclModel.IEDs.get_IED(iedIndex).Name))
               {
                  //Removes additional LLN0's and LPHD min instantiation is 1.
                  RemoveLNs(sclModel.IEDs.get_IED(iedIndex), pcmIED);

                  //Removes additional LD's
                  RemoveLDs(sclModel.IEDs.get_IED(iedIndex), pcmIED);
               }
            }
         }
      }

      /// <summary>
      /// Compares LD0 only, by LN name. The step-back after each removal keeps the loop from
      /// skipping the node that moves into the freed position.
      /// </summary>
      private void RemoveLNs(ISCLIED iedIED, ISCLIED pcmIED)
      {
         string LDInst = "LD0";

         SCLLDevice iedLD = iedIED.get_LDevice(LDInst);
         SCLLDevice pcmLD = pcmIED.get_LDevice(LDInst);

         for (int iedlns = 1; iedlns <= iedLD.LNInstances.Count; iedlns++)
         {
            ISCLLN iedLN = iedLD.LNInstances.get_LNInstance(iedlns);

            int positionInPCM = -1;
            if (!FindLogicalNode(iedLN.Name, pcmLD, out positionInPCM))
            {
               iedLD.LNInstances.Remove(iedlns);
               iedlns--;
            }
         }
      }

      /// <summary>
      /// Empties the LN0 dataset collection of LD0 in every IED. Because the index steps back to 0
      /// after each removal and then returns to 1, the loop keeps removing position 1 until the
      /// count reaches zero.
      /// </summary>
      private void RemoveDatasets(ISCLModel iedSCLModel)
      {
         for (int iedIndex = 1; iedIndex <= iedSCLModel.IEDs.Count; iedIndex++)
         {
            SCLDataSets sourceDataSets = iedSCLModel.IEDs.get_IED(iedIndex).get_LDevice("LD0").LN0.DataSets;
            for (int datasetIndex = 1; datasetIndex <= sourceDataSets.Count; datasetIndex++)
            {
               sourceDataSets.Remove(datasetIndex);
               datasetIndex--;
            }
         }
      }

      /// <summary>
      /// Removes logical devices of the IED's server access points whose instance no server access
      /// point of the project IED has. Nothing is removed when the project IED is not an SCLIED.
      /// </summary>
      private void RemoveLDs(ISCLIED ied, ISCLIED pcmIED)
      {
         for (int i = 1; i <= ied.AccessPoints.Count; i++)
         {
            if (ied.AccessPoints.get_AccessPoint(i).IsServer)
            {
               SCLAccessPoint accessPoint = (SCLAccessPoint)ied.AccessPoints.get_AccessPoint(i);
               for (int j = 1; j <= accessPoint.LDevices.Count; j++)
               {
                  string LDName = accessPoint.LDevices.get_LDevice(j).Inst;
                  if (pcmIED is SCLIED)
                  {
                     if (!FindLogicalDevice(LDName, (SCLIED)pcmIED))
                     {
                        accessPoint.LDevices.Remove(j);
                        j--;
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// The four control-copy methods share one rule. A control missing by name in the destination
      /// is added with its name and dataset name; a control already present is left untouched, even
      /// if its dataset differs.
      /// </summary>
      private void CopySampledValueControls(SCLSampledValueControls destinationSVCs, SCLSampledValueControls sourceSVCs)
      {
         for (int index = 1; index <= sourceSVCs.Count; index++)
         {
            int position = -1;
            string svControlName = sourceSVCs.get_SampledValueControl(index).Name;
            string datasetName = ((SCLSampledValueControl)sourceSVCs.get_SampledValueControl(index)).DataSet.Name;
            if (!FindSampledValueControl(svControlName, destinationSVCs, out position))
            {
               destinationSVCs.Add(svControlName, datasetName);
            }
         }
      }

      private void CopyGSEControls(SCLGSEControls destinationGSEs, SCLGSEControls sourceGSEs)
      {
         for (int index = 1; index <= sourceGSEs.Count; index++)
         {
            int position = -1;
            string gooseControlName = sourceGSEs.get_GSEControl(index).Name;
            string datasetName = ((SCLGSEControl)sourceGSEs.get_GSEControl(index)).DataSet.Name;
            if (!FindGooseControl(gooseControlName, destinationGSEs, out position))
            {
               destinationGSEs.Add(gooseControlName, datasetName);
            }
         }
      }

      /// <summary>
      /// Log controls also pass the source's log name to the new entry.
      /// </summary>
      private void CopyLogicControls(SCLLogControls destinationLogControls, SCLLogControls sourceLogControls)
      {
         for (int index = 1; index <= sourceLogControls.Count; index++)
         {
            int position = -1;
            string logControlName = sourceLogControls.get_LogControl(index).Name;
            string datasetName = ((SCLLogControl)sourceLogControls.get_LogControl(index)).DataSet.Name;
            string logName = ((SCLLogControl)sourceLogControls.get_LogControl(index)).LogName;
            // to Add LogControl if it doesnt exist

            if (!FindLogControl(logControlName, destinationLogControls, out position))
            {
               destinationLogControls.Add(logControlName, datasetName, logName);
            }
         }
      }

      private void CopyReportControls(SCLReportControls destinationReportControls, SCLReportControls sourceReportControls)
      {
         for (int index = 1; index <= sourceReportControls.Count; index++)
         {
            int position = -1;
            string reportControlName = sourceReportControls.get_ReportControl(index).Name;
            string datasetName = ((SCLReportControl)sourceReportControls.get_ReportControl(index)).DataSet.Name;

            // to Add ReportControl if it doesnt exist
            if (!FindReportControl(reportControlName, destinationReportControls, out position))
            {
               destinationReportControls.Add(reportControlName, datasetName);
            }
         }
      }

      /// <summary>
      /// Copies only datasets whose owning LN belongs to the logical device named
      /// currentDeviceInstance. A missing dataset is created empty, and the found or new dataset
      /// then receives the source entries. Entries are appended, so a dataset that already existed
      /// gets them in addition to its own.
      /// </summary>
      private void CopyDataSets(SCLDataSets destinationDatasets, SCLDataSets sourceDatasets, string currentDeviceInstance)
      {
         for (int index = 1; index <= sourceDatasets.Count; index++)
         {
            if (currentDeviceInstance == ((SCLDataSet)sourceDatasets.get_DataSet(index)).LNInstance.LDevice.Inst)
            {
               int position = -1;
               string datasetName = ((SCLDataSet)sourceDatasets.get_DataSet(index)).Name;
               if (!FindDataset(datasetName, destinationDatasets, out position))
               {
                  destinationDatasets.Add(datasetName);
               }

               // The second lookup returns the dataset's position, whether it was just added or
               // already existed.
               if (FindDataset(datasetName, destinationDatasets, out position))
               {
                  CopyDataSetEntries(destinationDatasets.get_DataSet(position), sourceDatasets.get_DataSet(index), currentDeviceInstance);
               }
            }
         }
      }

      /// <summary>
      /// Entries are copied only for LD0 or an unnamed device, as LD instance, LN name, DO name and
      /// functional constraint. The DA name passed is always the empty string, so no copied entry
      /// carries a DA name.
      /// </summary>
      private void CopyDataSetEntries(SCLDataSet destinationDataset, SCLDataSet sourceDataset, string currentDeviceInstance)
      {
         if (currentDeviceInstance == "LD0" || currentDeviceInstance == "")
         {
            string dataSetname = sourceDataset.Name;
            string lDInst = string.Empty;
            string refLNName = string.Empty;
            string doName = string.Empty;
            string daName = string.Empty;
            string fc = string.Empty;

            for (int SCLDSMember = 1; SCLDSMember <= sourceDataset.DataSetEntries.Count; SCLDSMember++)
            {
               lDInst = ((SCLDataSetEntry)sourceDataset.DataSetEntries.get_DataSetEntry(SCLDSMember)).RefLN.LDevice.Inst;
               refLNName = ((SCLDataSetEntry)sourceDataset.DataSetEntries.get_DataSetEntry(SCLDSMember)).RefLN.Name;
               doName = ((SCLDOInstance)((SCLDataSetEntry)sourceDataset.DataSetEntries.get_DataSetEntry(SCLDSMember)).RefDOInstance).DOName;
               fc = ((SCLDataSetEntry)sourceDataset.DataSetEntries.get_DataSetEntry(SCLDSMember)).FC;

               destinationDataset.DataSetEntries.Add(lDInst, refLNName, doName, daName, fc);

            }
         }
      }

      /// <summary>
      /// The Find helpers below share one scheme: a one-based linear scan by exact, case-sensitive
      /// name. They return true and the first matching position, or false and -1.
      /// </summary>
      private bool FindDataset(string datasetName, SCLDataSets datasetsOfLN, out int foundDatasetAtIndex)
      {
         bool found = false;
         foundDatasetAtIndex = -1;

         for (int j = 1; j <= datasetsOfLN.Count; j++)
         {
            if (datasetsOfLN.get_DataSet(j).Name == datasetName)
            {
               found = true;
               foundDatasetAtIndex = j;
               break;
            }
         }
         return found;
      }

      private bool FindReportControl(string reprortControlName, SCLReportControls reportControlsOfLN, out int foundReportControlAtIndex)
      {
         bool found = false;
         foundReportControlAtIndex = -1;

         for (int j = 1; j <= reportControlsOfLN.Count; j++)
         {
            if (reportControlsOfLN.get_ReportControl(j).Name == reprortControlName)
            {
               found = true;
               foundReportControlAtIndex = j;
               break;
            }
         }
         return found;
      }

      private bool FindLogControl(string logControlName, SCLLogControls logControlsOfLN, out int foundLogControlAtIndex)
      {
         bool found = false;
         foundLogControlAtIndex = -1;

         for (int j = 1; j <= logControlsOfLN.Count; j++)
         {
            if (logControlsOfLN.get_LogControl(j).Name == logControlName)
            {
               found = true;
               foundLogControlAtIndex = j;
               break;
            }
         }
         return found;
      }

      private bool FindGooseControl(string gooseControlName, SCLGSEControls gooseControl, out int foundGooseControlAtIndex)
      {
         bool found = false;
         foundGooseControlAtIndex = -1;

         for (int j = 1; j <= gooseControl.Count; j++)
         {
            if (gooseControl.get_GSEControl(j).Name == gooseControlName)
            {
               found = true;
               foundGooseControlAtIndex = j;
               break;
            }
         }
         return found;
      }

      private bool FindSampledValueControl(string sampledValueControlName, SCLSampledValueControls sampledValueControlsOfLN, out int foundSVCAtIndex)
      {
         bool found = false;
         foundSVCAtIndex = -1;

         for (int j = 1; j <= sampledValueControlsOfLN.Count; j++)
         {
            if (sampledValueControlsOfLN.get_SampledValueControl(j).Name == sampledValueControlName)
            {
               found = true;
               foundSVCAtIndex = j;
               break;
            }
         }
         return found;
      }

      private bool FindLogicalNode(string logicalNodeName, SCLLDevice logicalDevice, out int foundLogicalNodeAtIndex)
      {
         bool found = false;
         foundLogicalNodeAtIndex = -1;

         for (int j = 1; j <= logicalDevice.LNInstances.Count; j++)
         {
            string lnName = logicalDevice.LNInstances.get_LNInstance(j).Name;
            if (logicalNodeName == lnName)
            {
               found = true;
               foundLogicalNodeAtIndex = j;
               break;
            }

         }
         return found;
      }

      /// <summary>
      /// Searches all server access points. The break leaves only the inner loop, so later access
      /// points are still scanned, but found stays true once it has been set.
      /// </summary>
      private bool FindLogicalDevice(string logicalDeviceName, SCLIED searchLogicalDeviceInIED)
      {
         bool found = false;
         for (int i = 1; i <= searchLogicalDeviceInIED.AccessPoints.Count; i++)
         {
            if (searchLogicalDeviceInIED.AccessPoints.get_AccessPoint(i).IsServer)
            {
               SCLAccessPoint accessPoint = (SCLAccessPoint)searchLogicalDeviceInIED.AccessPoints.get_AccessPoint(i);
               for (int j = 1; j <= accessPoint.LDevices.Count; j++)
               {
                  string ldInst = accessPoint.LDevices.get_LDevice(j).Inst;
                  if (ldInst == logicalDeviceName)
                  {
                     found = true;
                     break;
                  }
               }
            }
         }
         return found;
      }

      /// <summary>
      /// Removes only the first IED with the given name.
      /// </summary>
      private void DeleteIEDfromIEDModel(ISCLIED ied, SCLModelClass sclModel)
      {
         string pcmIEDname = string.Empty;
         for (int i = 1; i <= sclModel.IEDs.Count; i++)
         {
            pcmIEDname = sclModel.IEDs.get_IED(i).Name;
            if (ied.Name == pcmIEDname)
            {
               sclModel.IEDs.Remove(i);
               break;
            }
         }
      }

      private bool IsIEDExist(ISCLIED ied, SCLModelClass sclModel)
      {
         bool isIEDExist = false;
         string iedName = string.Empty;
         for (int i = 1; i <= sclModel.IEDs.Count; i++)
         {
            iedName = sclModel.IEDs.get_IED(i).Name;
            if (ied.Name == iedName)
            {
               isIEDExist = true;
               break;
            }
         }
         return isIEDExist;
      }

      /// <summary>
      /// Makes sure the destination's DO type has an attribute for the source DA. A struct instance
      /// adds a struct attribute of its DA type when none with that name and type exists. A basic
      /// instance whose DA is DAOBasic adds a basic attribute with the source's basic type.
      /// DAAStruct, DAOStruct and other element types are ignored.
      /// </summary>
      private void CreateDAIntances(SCLDOInstance destinationDOInst, SCLDAInstance sourceDAInst, string sourceDAName)
      {
         bool IsFound = false;
         int position = -1;
         SCLElement el = null;

         if (sourceDAInst is SCLElement)
            el = (SCLElement)sourceDAInst;

         switch (el.ElementType)
         {
            case "DAAStruct":
            case "DAOStruct":
               return;

            case "DAStructInstance":
               SCLDA daStrucType = ((SCLDAInstance)el).DA;
               string daTypeName = (((SCLDAStruct)daStrucType).RefDAType as SCLDAType).Name;

               IsFound = FindinDAOs(destinationDOInst, sourceDAName, daTypeName, 1, out position);
               if (!IsFound)
               {
                  ((SCLDOType)destinationDOInst.DOTypeRef.RefDOType).DAOs.AddDAOStruct(sourceDAName, (((SCLDAStruct)daStrucType).RefDAType as SCLDAType).Name);
               }
               break;

            case "DABasicInstance":
               SCLDA da = ((SCLDAInstance)el).DA;
               if (((SCLElement)da).ElementType == "DAOBasic")
               {
                  IsFound = FindinDAOs(destinationDOInst, sourceDAName, string.Empty, 0, out position);
                  if (!IsFound)
                  {
                     SCLDABasic dabasic = (SCLDABasic)((SCLDOType)destinationDOInst.DOTypeRef.RefDOType).DAOs.AddDAOBasic(sourceDAName);
                     dabasic.BType = ((SCLDABasic)da).BType;
                  }
                  //If Found, nothing to do as the DABasic Instance is already present.
               }
               break;

            default: break;
         }
      }

      /// <summary>
      /// daStruct selects the match rule: 0 compares names only, 1 also requires the struct DA type
      /// name to match, and any other value never matches. For rule 1 the type name is read from
      /// the destination instance's DA at the same position as the DAO being checked.
      /// </summary>
      private bool FindinDAOs(SCLDOInstance destinationDOInst, string sourceDAName, string sourceDAType, int daStruct, out int foundDAAtIndex)
      {
         bool found = false;
         foundDAAtIndex = -1;

         SCLDA sourceDA;

         for (int doType = 1; doType <= (destinationDOInst.DOTypeRef.RefDOType as SCLDOType).DAOs.Count; doType++)
         {
            if (daStruct == 0)
            {
               //NonStruct
               if (sourceDAName == (destinationDOInst.DOTypeRef.RefDOType as SCLDOType).DAOs.get_DAO(doType).Name)
               {
                  found = true;
                  foundDAAtIndex = doType;
                  break;
               }
            }
            else if (daStruct == 1)
            {
               sourceDA = destinationDOInst.DAInstances.get_DAInstance(doType).DA;
               if (sourceDAName == (destinationDOInst.DOTypeRef.RefDOType as SCLDOType).DAOs.get_DAO(doType).Name) 
               {
                  //If the source Name's and type's are same.
                  if (sourceDAType == (((SCLDAStruct)sourceDA).RefDAType as SCLDAType).Name)
                  {
                     found = true;
                     foundDAAtIndex = doType;
                     break;
                  }
               }
            }
         }
         return found;
      }

      /// <summary>
      /// Adds a DO reference to the LN's type unless one already has both the same DO name and the
      /// same DO type name. A same-named reference with another type does not prevent the add.
      /// </summary>
      private void CopyDOTypeRefs(SCLLN iedLogicalNode, string doName, string doTypeName)
      {
         bool found = false;

         for (int doTypeRefIndex = 1; doTypeRefIndex <= (iedLogicalNode.LNType as SCLLNType).DOTypeRefs.Count; doTypeRefIndex++)
         {
            if (doTypeName == ((SCLDOTypeRef)(iedLogicalNode.LNType as SCLLNType).DOTypeRefs.get_DOTypeRef(doTypeRefIndex)).RefDOType.Name &&
            doName == ((SCLDOTypeRef)(iedLogicalNode.LNType as SCLLNType).DOTypeRefs.get_DOTypeRef(doTypeRefIndex)).Name)
            {
               found = true;
               break;
            }
         }

         if (!found)
         {
            (iedLogicalNode.LNType as SCLLNType).DOTypeRefs.Add(doName, doTypeName);
         }
      }

      /// <summary>
      /// Adds a DO type only when no type of that name exists. doIEDTypeName is used only for the
      /// new entry.
      /// </summary>
      private void CopyDOTypes(SCLDOTypes iedDOTypes, string doTypeName, string doIEDTypeName)
      {
         bool found = false;

         for (int doTypeIndex = 1; doTypeIndex <= iedDOTypes.Count; doTypeIndex++)
         {
            if (doTypeName == iedDOTypes.get_DOType(doTypeIndex).Name)
            {
               found = true;
               break;
            }
         }

         if (!found)
         {
            iedDOTypes.Add(doTypeName, doIEDTypeName);
         }
      }

      /// <summary>
      /// Adds each source DA type that is missing by name from the destination, together with its
      /// IED type name.
      /// </summary>
      private void CopyDATypes(SCLDATypes destinationDATypes, SCLDATypes sourceDATypes)
      {
         string sourceDATypeName = string.Empty;
         string iedTypeName = string.Empty;
         bool DATypeFound = false;

         for (int sourceDATypeIterator = 1; sourceDATypeIterator <= sourceDATypes.Count; sourceDATypeIterator++)
         {
            sourceDATypeName = sourceDATypes.get_DAType(sourceDATypeIterator).Name;
            iedTypeName = sourceDATypes.get_DAType(sourceDATypeIterator).IEDTypeName;
            DATypeFound = false;
            for (int targetDATypeIterator = 1; targetDATypeIterator <= destinationDATypes.Count; targetDATypeIterator++)
            {
               if (sourceDATypeName == destinationDATypes.get_DAType(targetDATypeIterator).Name)
               {
                  DATypeFound = true;
                  break;
               }
            }

            if (!DATypeFound)
            {
               destinationDATypes.Add(sourceDATypes.get_DAType(sourceDATypeIterator).Name, iedTypeName);
            }
         }
      }

      /// <summary>
      /// Empties the shared upload folder, and downloads and unpacks IEC61850.zip when an FTP
      /// session is open. The extracted files are then picked by their endings: the last name
      /// ending in ccf becomes ccfFile, and the last ending in cid becomes cidFile. A failed unzip
      /// only shows a warning; when nothing is extracted, both outputs stay null.
      /// </summary>
      private void Get61850Files(IPCMNavigatorStructureObject nso, out FileInfo ccfFile, out FileInfo cidFile, string ipAddress, string tempFolderForSCL)
      {
         string fileLocation = string.Empty;
         ccfFile = null;
         cidFile = null;

         try
         {
            fileLocation = tempFolderForSCL;
            fileLocation = fileLocation + @"\SCLFile\Upload\" 
               + nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString() 
               + @"\" + nso.Dso.GuidValue.ToString();

            if (System.IO.Directory.Exists(fileLocation))
            {
               System.IO.Directory.Delete(fileLocation, true);
               System.IO.Directory.CreateDirectory(fileLocation);
            }
            else
            {
               System.IO.Directory.CreateDirectory(fileLocation);
            }

            if (ftpSession)
            {
               newFTP.GetFile("IEC61850.zip", "iec61850", fileLocation);
               try
               {
                  objSCLFacade.UnZipSingleFile(fileLocation, fileLocation + Path.DirectorySeparatorChar.ToString() + "IEC61850.zip");
               }
               catch (Exception)
               {
                  new PCMToolMessage(langSupport.GetMessages("670265", cultureName) + " IEC61850.zip", Category.Warning, null, nso.Caption);
               }
            }

            string[] fileEntries = Directory.GetFiles(fileLocation);

            foreach (string fileName in fileEntries)
            {
               // The tests have no dot, so any name ending in those three letters is taken. The
               // downloaded IEC61850.zip matches neither test.
               if (fileName.EndsWith("ccf"))
               {
                  ccfFile = new FileInfo(fileName);

               }
               else if (fileName.EndsWith("cid"))
               {
                  cidFile = new FileInfo(fileName);
               }
            }
         }
         catch (Exception exp)
         {
            Log.Write(exp, SeverityLevel.Error, nso.Caption);
            throw;
         }
         finally
         { fileLocation = null; }
      }

      /// <summary>
      /// Empties the upload folder, replaces a zero FTP port from the IED description file, and
      /// opens the FTP session the rest of the write uses. It reports whether iec61850.zip is
      /// listed in the IED's iec61850 folder. It returns false when the session cannot be opened,
      /// when the listing throws FileNotFoundException or InvalidOperationException, or when no
      /// name matches.
      /// </summary>
      private bool CheckIfZipFileIsPresentInIED(IPCMNavigatorStructureObject nso, string ipAddress, string tempFolderForSCL)
      {
         bool bWriteStatus = false;
         string toUploadfilename = "iec61850.zip";
         DataSet myDataSet = null;

         try
         {
            string fileLocation = string.Empty;
            fileLocation = tempFolderForSCL;
            fileLocation = fileLocation + @"\SCLFile\Upload\" + nso.Kernel.ProjectDataServer.GetRoot().GuidValue.ToString()
            + @"\" + nso.Dso.GuidValue.ToString() + @"\";

            if (System.IO.Directory.Exists(fileLocation))
            {
               System.IO.Directory.Delete(fileLocation, true);
               System.IO.Directory.CreateDirectory(fileLocation);
            }
            else
            {
               System.IO.Directory.CreateDirectory(fileLocation);
            }

            if (dataObject.FTPPort == 0)
            {
               string iedDescLocation;
               iedDescLocation = sharedMethods.GetLocation(nso, CPFileType.IEDDesc);

               if (!(string.IsNullOrEmpty(iedDescLocation)))
               {
                  myDataSet = objSCLFacade.ReadXMLFile(iedDescLocation, "FTP");
                  if (myDataSet != null && myDataSet.Tables["FTPInfo"] != null)
                  {
                     dataObject.FTPPort = Convert.ToInt32(myDataSet.Tables["FTPInfo"].Rows[0]["Port"]);
                     Log.Write("FTP port is 0 and reinitialized it from IED description file", SeverityLevel.Warn, nso.Caption);
                  }
               }
            }
            //Checking if the ied does not support ied command.
            ICommunicationManager.SecurityMode sec = ICommunicationManager.SecurityMode.None;
            if (dataObject.IsIEDCommandSupported)
               sec = ICommunicationManager.SecurityMode.Normal;

            if (newFTP.InitialiseFTPSession(ipAddress, dataObject.FTPPort, dataObject.Uid, dataObject.Pwd, sec))
            {
               try
               {
                  // Set as soon as the session opens and before the listing, so later uploads can
                  // use the session even when the listing fails and false is returned.
                  ftpSession = true;
                  var files = newFTP.GetDirectoryFiles("iec61850");
                  // The listing is copied to a string array, and both sides are lower-cased before
                  // comparing; for example, IEC61850.ZIP matches iec61850.zip.
                  foreach (string fileN in files.ToArray(typeof(string)))
                  {
                     if (fileN.ToLower().Equals(toUploadfilename.ToLower()))
                     {
                        bWriteStatus = true;
                        break;
                     }
                  }
               }
               catch (FileNotFoundException)
               {
                  bWriteStatus = false;
               }

               catch (InvalidOperationException)
               {
                  bWriteStatus = false;
               }
            }

         }
         catch (Exception)
         {
            throw;
         }

         return bWriteStatus;
      }


      /// <summary>
      /// Zips sclFiles[0] and sclFiles[1] into IEC61850.zip inside zipFilePath, which must end with
      /// a separator because the name is appended directly, then uploads it to the IED's Tools
      /// folder. With no FTP session, nothing happens and false is returned; a failed upload
      /// throws. The source files are deleted on exit once they have been listed.
      /// </summary>
      private bool AddZipFileToIED(IPCMNavigatorStructureObject nso, FileInfo[] sclFiles, string zipFilePath, string ipAddress)
      {
         List<string> filesToZip = new List<string>();
         bool bWriteStatus = false;

         try
         {
            if (ftpSession)
            {
               filesToZip.Add(sclFiles[0].FullName);
               filesToZip.Add(sclFiles[1].FullName);
               ZipMultipleFiles(zipFilePath + @"IEC61850.zip", filesToZip);
               bWriteStatus = newFTP.PutFile("IEC61850.zip", zipFilePath, "Tools");

               if (!bWriteStatus)
               {
                  throw new Exception(langSupport.GetMessages("100043", cultureName));
               }
            }
         }
         catch (Exception)
         {
            throw;
         }
         finally
         {
            if (filesToZip.Count > 0)
            {
               foreach (string file in filesToZip)
               {
                  if (File.Exists(file))
                  {
                     File.Delete(file);
                  }
               }
            }
         }
         return bWriteStatus;
      }

      /// <summary>
      /// This function copies the Horizontal Communication Data for logical nodes from a given model(source) to another model(target).
      /// </summary>
      /// <param name="sourcemodel"></param>
      /// <param name="targetmodel"></param>
      /// <param name="iedname"></param>
      private void CopyHorizontalCommunicationData(SCLModel sourcemodel, ref SCLModel targetmodel, string iedname, IPCMNavigatorStructureObject nso)
      {
         ISCLIED sourceied = null, targetied = null;

         // Lookups that throw count as not found. The getters for IED, access point, device and LN
         // are wrapped, so a missing element leaves null and that pair is skipped.
         try
         {
            sourceied = sourcemodel.get_IED(iedname);
            targetied = targetmodel.get_IED(iedname);
         }
         catch { }
         if (sourceied != null && targetied != null)
         {
            ISCLAccessPoint sourceACP = null, targetACP = null;
            ISCLLDevice sourceLD = null, targetLD = null;
            ISCLLN sourceLN = null, targetLN = null;
            ISCLAccessPoints ap = sourceied.AccessPoints;
            int n = ap.Count;
            for (int apnr = 1; apnr <= n; apnr++)
            {
               targetACP = null;
               sourceACP = ap.get_AccessPoint(apnr);
               if (sourceACP != null)
               {
                  try { targetACP = targetied.get_AccessPoint(sourceACP.Name); }
                  catch { }
               }

               // Access points are paired by name and copied only when both are servers or both
               // are clients; a mixed pair is skipped.
               if (targetACP != null)
               {
                  if (sourceACP.IsServer && targetACP.IsServer)
                  {
                     ISCLAccessPointServer targetServerAP = targetACP as ISCLAccessPointServer;
                     ISCLAccessPointServer sourceServerAP = sourceACP as ISCLAccessPointServer;
                     ISCLLDevices ldevs = sourceServerAP.LDevices;

                     int lda = ldevs.Count;
                     for (int ldnr = 1; ldnr <= lda; ldnr++)
                     {
                        targetLD = null;
                        sourceLD = ldevs.get_LDevice(ldnr);
                        try
                        {
                           targetLD = targetServerAP.get_LDevice(sourceLD.Inst);
                        }
                        catch { }
                        if (targetLD != null)
                        {
                           ISCLLNInstances lnins = sourceLD.LNInstances;
                           int ln = lnins.Count;

                           // LNs are paired by name within logical devices that are paired by
                           // instance.
                           for (int nodenr = 1; nodenr <= ln; nodenr++) //Start from LLN0
                           {
                              targetLN = null;
                              sourceLN = lnins.get_LNInstance(nodenr);
                              try
                              {
                                 targetLN = targetLD.get_LN(sourceLN.Name);
                              }
                              catch { }
                              if (targetLN != null)
                              {
                                 CopyHorizontalCommunication(sourceLN, targetLN, targetmodel, nso);
                              }
                           }
                        }
                     }
                  }
                  else if (!sourceACP.IsServer && !targetACP.IsServer)
                  {
                     ISCLAccessPointClient sourceClientAP = sourceACP as ISCLAccessPointClient;
                     ISCLAccessPointClient targetClientAP = targetACP as ISCLAccessPointClient;
                     ISCLLNInstances lnins = sourceClientAP.LNInstances;
                     int ln = lnins.Count;
                     for (int nodenr = 1; nodenr <= ln; nodenr++)
                     {
                        targetLN = null;
                        sourceLN = lnins.get_LNInstance(nodenr);
                        try
                        {
                           // Unlike the other lookups, an exception from get_LN here is rethrown
                           // and propagates to the caller.
                           targetLN = targetClientAP.get_LN(sourceLN.Name);
                        }
                        catch { throw; }
                        if (targetLN != null)
                        {
                           CopyHorizontalCommunication(sourceLN, targetLN, targetmodel, nso);
                        }
                     }
                  }
               }
            }
         }
      }

      /// <summary>
      /// This function finds a DA instance in a given DA.
      /// </summary>
      /// <param name="DAI"></param>
      /// <param name="DAIName"></param>
      /// <returns></returns>
      private ISCLDAInstance findDA(ISCLDAInstance DAI, string DAIName, string fc)
      {
         // Depth-first search. The given instance matches when both its FC and its DA name are
         // equal, compared case-sensitively. Otherwise each child of a struct instance is searched
         // in order and the first match is returned. A basic instance without a match yields null.
         ISCLDAInstance foundda = null;
         if ((string.Compare(DAI.FC, fc, false)) == 0 && (string.Compare(DAI.DAName, DAIName, false) == 0))
         {
            return DAI;
         }
         else
         {
            if (DAI is ISCLDAStructInstance)
            {
               ISCLDAInstances sda = ((ISCLDAStructInstance)DAI).DAInstances;
               int n = sda.Count;
               for (int ndanr = 1; ndanr <= n; ndanr++)
               {
                  foundda = findDA(sda.get_DAInstance(ndanr), DAIName, fc);
                  if (foundda != null)
                  {
                     break;
                  }
               }
            }
            return foundda;
         }
      }

      /// <summary>
      /// This function finds DO instance from a given DO
      /// </summary>
      /// <param name="DOI"></param>
      /// <param name="DOIName"></param>
      /// <returns></returns>
      private ISCLDOInstance findDO(ISCLDOInstance DOI, string DOIName)
      {
         // Same depth-first scheme for data objects. It matches on the DO name only and descends
         // into nested DO instances.
         ISCLDOInstance foundDO = null;

         if ((string.Compare(DOI.DOName, DOIName, false) == 0))
         {
            return DOI;
         }
         else
         {
            ISCLDOInstances doi = DOI.DOInstances;
            int n = doi.Count;
            for (int ndonr = 1; ndonr <= n; ndonr++)
            {
               foundDO = findDO(doi.get_DOInstance(ndonr), DOIName);
               if (foundDO != null)
               {
                  break;
               }
            }
         }
         return foundDO;
      }

      /// <summary>
      /// This funciton gets the DA address
      /// </summary>
      /// <param name="dai"></param>
      /// <param name="isCCF"></param>
      /// <returns></returns>
      private string GetDAAddress(ISCLDAInstance dai, bool isCCF)
      {
         // Returns an empty string unless the file type is CCF and the instance is a basic DA
         // instance. In that case a COM address builder formats the address and is released in
         // finally, even if BuildDAAddress throws.
         StringBuilder builder = new StringBuilder("");
         if (isCCF && dai != null)
         {
            if (((ISCLElement)dai).ElementType == "DABasicInstance")
            {
               SCLAddressBuilderClass linkSource = null;

               try
               {
                  linkSource = new SCLAddressBuilderClass();
                  builder.Append(linkSource.BuildDAAddress((ISCLDABasicInstance)dai));
               }
               finally
               {
                  if (linkSource != null && Marshal.IsComObject(linkSource))
                  {
                     Marshal.ReleaseComObject(linkSource);
                     linkSource = null;
                  }
               }
            }
         }
         return builder.ToString();
      }

      /// <summary>
      /// This function creates default Int address
      /// </summary>
      /// <param name="daAddress"></param>
      /// <param name="isCCF"></param>
      /// <returns></returns>
      private string CreateDefaultIntAddr(string daAddress, bool isCCF)
      {
         // For CCF, appends -1,-1,-1 to the DA address; for example, abc becomes abc-1,-1,-1. For
         // any other type the address is returned unchanged.
         StringBuilder builder = new StringBuilder(daAddress);
         if (isCCF)
         {
            builder.Append("-1,-1,-1");
         }
         return builder.ToString();
      }

      /// <summary>
      /// This function finds an IED in an SCL Model. 
      /// </summary>
      /// <param name="iedname"></param>
      /// <param name="sclmodel"></param>
      /// <returns></returns>
      private SCLIED FindIEDInSCLModel(string iedname, ref SCLModel sclmodel)
      {
         // Any exception from the lookup or from the cast to SCLIED yields null.
         SCLIED targetIED = null;
         try
         {
            targetIED = (SCLIED)sclmodel.get_IED(iedname);
         }
         catch { }

         return targetIED;
      }

      /// <summary>
      /// This function tells whether the file is SCL or CCF Passing the Logic to the Client.
      /// </summary>
      /// <param name="sclFileType"></param>
      /// <returns></returns>
      private bool IsCCFFileType(IEDSCLFileType sclFileType)
      {
         // Decides by the enum member's name: CCFFile gives true and SCLFile gives false. A value
         // with no named member makes GetName return null, and StartsWith then throws.
         return Enum.GetName(typeof(IEDSCLFileType), sclFileType).StartsWith("CCF");
      }

      /// <summary>
      /// This function copies the horizontal communication data from the source IED to the target IED.
      /// </summary>
      /// <param name="sourceln"></param>
      /// <param name="targetln"></param>
      /// <param name="targetmodel"></param>
      private void CopyHorizontalCommunication(ISCLLN sourceln, ISCLLN targetln, SCLModel targetmodel, IPCMNavigatorStructureObject iedNSO)
      {
         // Rebuilds the target LN's inputs and report clients from the source LN. Target inputs
         // are cleared and filtered. Each source input is added when its referenced IED exists in
         // the target model and no equal reference with a matching address is present. Each source
         // report control is found or created on the target, and its clients are replaced.
         ISCLInput inp = null;
         targetln.Inputs.Clear();
         ISCLInputs inputs = targetln.Inputs;
         int m = inputs.Count;

         for (int inputnr = m; inputnr >= 1; inputnr--)
         {
            ISCLInput tinp = inputs.get_Input(inputnr);

            ISCLGSEControl gsec;
            int selDS;

            findGseControlAndDataSetEntryIndex(tinp.RefDOInstance.LNInstance.LDevice,
                                                tinp.RefDOInstance.LNInstance.LDevice.Inst,
                                                tinp.RefDOInstance.LNInstance.Name,
                                                tinp.RefDOInstance.DOName,
                                                tinp.RefDAInstance == null ? "" : tinp.RefDAInstance.DAName,
                                                out gsec, out selDS);

            // An input is kept only if a GSE control on its device's access point has a dataset
            // entry covering its LD, LN, DO and DA; otherwise it is removed. The loop runs
            // backwards so that removals do not shift inputs still to be checked.
            if (gsec == null || selDS < 1)
            {
               inputs.Remove(inputnr);
            }
         }

         ISCLInputs slninputs = sourceln.Inputs;
         int ln = slninputs.Count;
         for (int nodenr = 1; nodenr <= ln; nodenr++)
         {
            inp = slninputs.get_Input(nodenr);
            string refIEDName = "";
            // refIEDName carries the LD instance, or none when the referenced DO has no logical
            // device, and is passed as the second argument to Inputs.Add. In that case refIED and
            // refLD are empty.
            ISCLLDevice refLDev = inp.RefDOInstance.LNInstance.LDevice;
            if (refLDev != null)
               refIEDName = refLDev.Inst;
            else refIEDName = "none";

            string refIED = refLDev != null ? ((ISCLIED)((ISCLAccessPointServer)refLDev.AccessPointServer).IED).Name : string.Empty;
            string refLD = refLDev != null ? refLDev.Inst : string.Empty;
            string refLN = inp.RefDOInstance.LNInstance.Name;
            string refDO = inp.RefDOInstance.DOName;
            string refDA = inp.RefDAInstance == null ? "" : inp.RefDAInstance.DAName;

            string refAddr = inp.InternalAddress;
            string strDefRefAddr = "";
            // A source input without an internal address gets a default built from its DA. Because
            // GetFileType reports SCLFile, IsCCFFileType is false, GetDAAddress returns an empty
            // string, and the default stays empty. Errors while building it are swallowed.
            if (string.IsNullOrEmpty(refAddr))
            {
               try
               {
                  bool isCCFFileType = this.IsCCFFileType(GetFileType());
                  string strDAAddr = this.GetDAAddress(inp.RefDAInstance, isCCFFileType);

                  strDefRefAddr = this.CreateDefaultIntAddr(strDAAddr, isCCFFileType);
               }
               catch
               { }
               refAddr = strDefRefAddr;
            }
            try
            {
               bool bInputAddded = false;

               if (this.FindIEDInSCLModel(refIED, ref targetmodel) != null)
               {
                  //Adding the Input ONLY IF:
                  //1. The IED is there in TargetModel
                  //2. The Input reference DO DA Address doesnt exist in the Input references of LN-of IED

                  bool mustAdd = true;

                  ISCLInputs targinputs = targetln.Inputs;
                  int n = targinputs.Count;

                  for (int targin = 1; targin <= n; targin++)
                  {
                     ISCLInput targi = targinputs.get_Input(targin);
                     ISCLLN tln = targi.RefDOInstance.LNInstance;
                     ISCLLDevice tldev = tln.LDevice;

                     if (((ISCLIED)((ISCLAccessPointServer)tldev.AccessPointServer).IED).Name == refIED &&
                         tldev.Inst == refLD &&
                         tln.Name == refLN &&
                         targi.RefDOInstance.DOName == refDO &&
                         (targi.RefDAInstance == null ? "" : targi.RefDAInstance.DAName) == refDA)
                     {
                        // A matching reference blocks the add when it has the same internal
                        // address. It also blocks the add when the source address is the default,
                        // whatever address the existing input holds. For example, a source with no
                        // address and an existing input at some address is not added again.
                        if (targi.InternalAddress == refAddr || string.Compare(refAddr, strDefRefAddr, false) == 0)
                        {
                           mustAdd = false;
                           break;
                        }
                     }
                  }
                  if (mustAdd)
                  {
                     ISCLInput newInput = null;

                     newInput = targinputs.Add(refIED, refIEDName, refLN, refDO, refDA);
                     if (newInput != null)
                     {
                        newInput.InternalAddress = refAddr;
                        bInputAddded = true;
                     }
                  }
               }
               if (!bInputAddded)
               {
                  // Inputs that were not added are reported only as Debug messages: the IED
                  // missing from the target, a duplicate found, Add returning null, or an error.
                  new PCMToolMessage("Input couldn't be added to the target " + refIED + "." + refLD + "." + refLN + "." + refDO + "." + refDA, Category.Debug);
               }
            }
            catch
            {
               new PCMToolMessage("Input couldn't be added to the target " + refIED + "." + refLD + "." + refLN + "." + refDO + "." + refDA, Category.Debug);
            }
         }

         ISCLReportControls sourcercs = sourceln.ReportControls;
         ISCLReportControls rcs = targetln.ReportControls;
         int rc = sourcercs.Count;

         for (int rcnr = 1; rcnr <= rc; rcnr++)
         {
            ISCLReportControl rc1 = sourcercs.get_ReportControl(rcnr);
            ISCLReportControl targetrc;
            ISCLReportLNClients sclcs, targrclns;
            targetrc = null;

            try
            {
               // A missing report control is assumed when get_ReportControl throws, and one is
               // created with the source's name and dataset name. The creation runs inside the
               // catch block, so an error from it propagates.
               targetrc = targetln.get_ReportControl(rc1.Name);
            }
            catch { targetrc = rcs.Add(rc1.Name, ((SCLDataSet)rc1.DataSet).Name); }
            if (targetrc != null)
            {
               try
               {
                  sclcs = rc1.ReportLNClients;
                  targrclns = targetrc.ReportLNClients;
                  // Target clients are cleared and the source's Max copied before clients are
                  // added. Clients on server access points are added with IED name, LD instance
                  // and LN name, and those on client access points with none as the LD. Any error
                  // here is swallowed, leaving the client list as far as it got.
                  targrclns.Clear();
                  targrclns.Max = sclcs.Max;
                  int clientCount = sclcs.Count;
                  for (int clientIndex = 1; clientIndex <= clientCount; clientIndex++)
                  {
                     ISCLLN tc = sclcs.get_LNClient(clientIndex);
                     if (tc.LDevice != null)
                     {
                        targrclns.Add(((ISCLIED)((ISCLAccessPointServer)((ISCLLDevice)tc.LDevice).AccessPointServer).IED).Name, ((ISCLLDevice)tc.LDevice).Inst, tc.Name);
                     }
                     else
                     {
                        ISCLClientLNInstance tcns = tc as ISCLClientLNInstance;
                        targrclns.Add(((ISCLIED)((ISCLAccessPointClient)tcns.AccessPointClient).IED).Name, "none", tc.Name);
                     }
                  }
               }
               catch { }
            }
         }
      }

      /// <summary>
      /// This function finds GcControl & DSEntryIndex
      /// </summary>
      /// <param name="extRefLD"></param>
      /// <param name="LDInst"></param>
      /// <param name="LNName"></param>
      /// <param name="DOIName"></param>
      /// <param name="DAIName"></param>
      /// <param name="targetGseControl"></param>
      /// <param name="targetDSEntryIndex"></param>
      private void findGseControlAndDataSetEntryIndex(SCLLDevice extRefLD,
                                                      string LDInst,
                                                      string LNName,
                                                      string DOIName,
                                                      string DAIName,
                                                      out ISCLGSEControl targetGseControl,
                                                      out int targetDSEntryIndex)
      {
         // The outputs stay null and -1 unless a match is found. An error is shown as a warning
         // and also leaves them unset.
         targetGseControl = null;
         targetDSEntryIndex = -1;

         try
         {
            // Only GSE controls of the access point that owns extRefLD are searched. For each
            // control, dataset entries are scanned in order; the first one covering the requested
            // LD instance, LN, DO and DA wins, and its one-based position is returned.
            int n = ((ISCLAccessPointServer)extRefLD.AccessPointServer).GSEControls.Count;

            for (int i = 1; i <= n; i++)
            {
               ISCLGSEControl gscontrol = ((ISCLAccessPointServer)extRefLD.AccessPointServer).GSEControls.get_GSEControl(i);

               for (int j = 1; j <= gscontrol.DataSet.DataSetEntries.Count; j++)
               {
                  SCLDataSetEntry entry = gscontrol.DataSet.DataSetEntries.get_DataSetEntry(j);
                  ISCLDOInstance foundDOInstance = null;
                  ISCLDAInstance foundDAInstance = null;

                  if (string.Compare(entry.RefLN.LDevice.Inst, LDInst, false) != 0 ||
                      string.Compare(entry.RefLN.Name, LNName, false) != 0)
                  {
                     continue;
                  }

                  // An entry that names a DO is searched from that DO downwards, and an entry
                  // naming only an LN searches all of its DOs. When the entry names no DA, the DAs
                  // of the found DO are searched with the entry's functional constraint.
                  if (entry.RefDOInstance != null)
                  {
                     // an FCDA must be formed by
                     // an IEDName/LDInst/LNInstance>DO.[inst.]DA[.bx]
                     foundDOInstance = findDO(entry.RefDOInstance, DOIName);
                     if (foundDOInstance != null)
                     {
                        if (entry.RefDAInstance != null)
                        {
                           foundDAInstance = findDA(entry.RefDAInstance, DAIName, entry.FC);
                        }
                        else // for whole DO
                        {

                           ISCLDAInstances dainst = foundDOInstance.DAInstances;
                           for (int daIndex = 1; daIndex <= dainst.Count; daIndex++)
                           {
                              ISCLDAInstance dai = dainst.get_DAInstance(daIndex);
                              foundDAInstance = findDA(dai, DAIName, entry.FC);
                              if (foundDAInstance != null)
                                 break;
                           }
                        }
                     }
                  }
                  else // for whole LN
                  {
                     ISCLDOInstances doinsts = entry.RefLN.DOInstances;
                     for (int d = 1; d <= doinsts.Count; d++)
                     {
                        ISCLDOInstance doi = doinsts.get_DOInstance(d);
                        foundDOInstance = findDO(doi, DOIName);
                        if (foundDOInstance != null)
                        {
                           if (entry.RefDAInstance != null)
                           {
                              foundDAInstance = findDA(entry.RefDAInstance, DAIName, entry.FC);
                           }
                           else // for whole DO
                           {
                              ISCLDAInstances dainst = foundDOInstance.DAInstances;
                              for (int daIndex = 1; daIndex <= dainst.Count; daIndex++)
                              {
                                 ISCLDAInstance dai = dainst.get_DAInstance(daIndex);
                                 foundDAInstance = findDA(dai, DAIName, entry.FC);
                                 if (foundDAInstance != null)
                                    break;
                              }
                           }
                           if (foundDAInstance != null)
                              break;
                        }
                     }
                  }

                  if (foundDOInstance != null && foundDAInstance != null)
                  {
                     targetGseControl = gscontrol;
                     targetDSEntryIndex = j;
                     return;
                  }
               }
            }
         }
         catch (Exception exp)
         {
            new PCMToolMessage(exp.Message, Category.Warning);
         }
      }

      /// <summary>
      /// Modifies the IED Connectivity Information to reflect IED's IP Address, 
      /// because this will lead to connectivity information mismatch and comparison will fail.
      /// Write operation will fail because of this reason.
      /// Currently modifing CID file is sufficient and modifying CCF file is not required.
      /// </summary>
      private void EditCIDFile(IPCMNavigatorStructureObject nso, string cidFile, string iedIpAddress, string iedTechKey)
      {
         XmlDocument originalXML = null;
         XmlNodeList cidNodeList = null;
         string xpath = string.Empty;
         string extraXpath = string.Empty;
         string techKeyXformat = string.Empty;
         try
         {
            originalXML = new XmlDocument();
            // With no resolver, loading does not fetch external DTDs or entities.
            originalXML.XmlResolver = null;
            originalXML.Load(cidFile);

            XmlNamespaceManager manager = new XmlNamespaceManager(originalXML.NameTable);
            // The root element's namespace is bound to the prefix ns because XPath 1.0 matches
            // unprefixed names only in no namespace. Without the binding, SCL elements in a
            // default namespace would not be found.
            manager.AddNamespace("ns", originalXML.DocumentElement.NamespaceURI);

            // Selects the P elements of type IP under the Address of the ConnectedAP named S1, in
            // any subnetwork. Only the first match is changed.
            xpath = "/ns:SCL/ns:Communication/ns:SubNetwork/ns:ConnectedAP[@apName='S1']/ns:Address/ns:P[@type='IP']";
            cidNodeList = originalXML.SelectNodes(xpath, manager);

            if (cidNodeList != null && cidNodeList.Count > 0)
            {
               cidNodeList[0].InnerText = iedIpAddress;
            }
            // The file is saved whether or not an address element was found.
            originalXML.Save(cidFile);
         }
         catch (OutOfMemoryException)
         {
            if (!string.IsNullOrEmpty(cidFile))
            {
               originalXML.Save(cidFile);
            }
         }
         catch (Exception)
         {
            throw;
         }
         finally
         {
            if (originalXML != null)
            {
               originalXML = null;
            }
         }
      }
   }
}
