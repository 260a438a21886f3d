/*
 * Wraps a CMTDispatcher created in the constructor and forwards each call to it. Before a read or
 * write, it works out the culture for the object, builds a data helper, and checks the user's
 * authority unless the object's "IsCommonRWEnabled" property is true. Culture, data helper and
 * authority service are kept in fields and overwritten on each read or write; the catch blocks use
 * the culture set earlier in the same call. Some exceptions from the wrapped dispatcher are turned
 * into other exception types, with localized text and tool messages. Transmission status events
 * from the wrapped dispatcher are raised again to this object's own subscribers.
 */
using System;
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.Utility.Exceptions;
using DRAVEVIO.PCM.CP.Core.Classes;
using DRAVEVIO.PCM.CP.Core.Interfaces;
using DRAVEVIO.PCM.CP.Utilities.Helper;
using DRAVEVIO.PCM.CP.CommonResources;
using DRAVEVIO.PCM.Utility.Logging;
using DRAVEVIO.PCM.PCMInterfaces.CMTInterfaces;

namespace DRAVEVIO.PCM.CP.CMT.Dispatcher
{

  /// <summary>
  /// Contains the classes and methods required for the proper functioning of CMT Tool.
  /// </summary>

  public class ProxyDispatcher : ICMTDispatcher
  {
    /// <summary>
    /// The wrapped dispatcher that does the actual IED work; all three public operations delegate
    /// to it.
    /// </summary>
    private ICMTDispatcher _dispatcher = null;
    private IAuthorityService _authorityService = null;
    private NativeLangSupport _langSupport = null;
    private String _cultureName = String.Empty;
    private CommonHelper _sharedMethods = null;
    protected DataHelper _dataHelperObject = null;


    public ProxyDispatcher()
    {
      _dispatcher = new CMTDispatcher();
      _sharedMethods = new CommonHelper();
      _langSupport = new NativeLangSupport();
      // Subscribing here sends every status event of the wrapped dispatcher through
      // OnDataTransmissionStatus for the whole life of this proxy.
      _dispatcher.DataTransmissionEvent += new DataTransmissionStatusEventHandler(OnDataTransmissionStatus);
    }

    public event DataTransmissionStatusEventHandler DataTransmissionEvent;

    public virtual CMTObjects GetInitialCMTObjects(IPCMNavigatorStructureObject nso)
    {
      try
      {
        return _dispatcher.GetInitialCMTObjects(nso);
      }
      catch (Exception)
      {
        // A bare throw passes the exception on with its original stack trace, so the result is the
        // same as having no handler.
        throw;
      }
    }

    public virtual CMTObjects ReadProtocolConfigurationFromIed(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol, CMTObjects cmtObjects)
    {
      CMTObjects cmtObject = null;
      // Reset first, so an authority service left from an earlier call is never reused when the
      // check is skipped.
      _authorityService = null;
      try
      {
        _cultureName = _langSupport.GetCurrentCulture(nso);
        _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

        // Convert.ToBoolean turns a null property value into false, so a missing property still
        // leads to the authority check; a string it cannot parse as a boolean throws
        // FormatException.
        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
        {
          _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;

          if (_authorityService != null)
          {
            DoAuthorityServices(nso, CP.Core.Interfaces.Tool.CMT, CP.Core.Interfaces.Operation.Read);
          }
        }

        cmtObject = _dispatcher.ReadProtocolConfigurationFromIed(nso, protocol, cmtObjects);
      }
      catch (AccessdeniedException)
      {
        _ = new PCMToolMessage(_langSupport.GetMessages("100500", _cultureName), Category.Error);
        // The same localized text is used for the tool message and for the thrown
        // AuthorizationException.
        throw new AuthorizationException(_langSupport.GetMessages("100500", _cultureName));
      }
      catch (IedOfflineException ioe)
      {
        // Only the message is carried into the new exception type.
        throw new IEDOfflineException(ioe.Message);
      }
      catch (LoginCancelException lce)
      {
        _ = new Exception(lce.Message);
        throw;
      }
      catch (HandshakeFailureException hf)
      {
        Log.Write(hf.Message, SeverityLevel.Error, nso.Caption);
        _ = new PCMToolMessage(hf.Message, Category.Error);
        throw;
      }
      catch (Exception)
      {
        throw;
      }

      return cmtObject;
    }

    public virtual void WriteProtocolConfigurationToIed(IPCMNavigatorStructureObject nso, CMTProtocolEnum protocol, CMTObjects objects)
    {
      // As in the read path, the reset stops a service from an earlier call from being used.
      _authorityService = null;
      try
      {
        _cultureName = _langSupport.GetCurrentCulture(nso);
        _dataHelperObject = _sharedMethods.InitializeDataHelper(nso);

        if (!Convert.ToBoolean(nso.Dso.GetPropertyValue("IsCommonRWEnabled")))
        {
          _authorityService = (IAuthorityService)_dataHelperObject.AuthorityHandlingService;

          if (_authorityService != null)
          {
            DoAuthorityServices(nso, CP.Core.Interfaces.Tool.CMT, CP.Core.Interfaces.Operation.Write);
          }
        }                

        _dispatcher.WriteProtocolConfigurationToIed(nso, protocol, objects);
      }
      catch (AccessdeniedException)
      {
        _ = new PCMToolMessage(_langSupport.GetMessages("100500", _cultureName), Category.Error);
        throw new AuthorizationException(_langSupport.GetMessages("100500", _cultureName));
      }
      catch (IedOfflineException ioe)
      {
        throw new IEDOfflineException(ioe.Message);
      }
      catch (MultiTransFailureException multiTransFailure)
      {
        _ = new PCMToolMessage(multiTransFailure.Message, Category.Error);
        _ = new PCMToolMessage(_langSupport.GetMessages("900565", _cultureName) + _langSupport.GetMessages("100103", _cultureName), Category.Error);
        // The failure text and the localized explanation are joined by a newline in the thrown
        // exception's message.
        throw new IEDNotConfiguredException(multiTransFailure.Message + "\n" + _langSupport.GetMessages("900565", _cultureName));
      }
      catch (LoginCancelException lce)
      {
        new Exception(lce.Message);
        throw;
      }
      catch (HandshakeFailureException hf)
      {
        Log.Write(hf.Message, SeverityLevel.Error, nso.Caption);
        _ = new PCMToolMessage(hf.Message, Category.Error);
        throw;
      }
      catch (Exception)
      {
        throw;
      }
    }

    protected virtual void DoAuthorityServices(IPCMNavigatorStructureObject nso, CP.Core.Interfaces.Tool tool, CP.Core.Interfaces.Operation operation)
    {
      // A refusal from IsValidUser, as a false result or as an exception, stops the operation.
      if (_authorityService.IsUserManagementEnabled(nso))
      {
        // Users are checked only when user management is enabled for this object; otherwise the
        // operation goes ahead.
        if (!_authorityService.IsValidUser(nso, tool, operation))
        {
          throw new UnauthorizedAccessException("The user is not authorized to perform this operation on the IED.");
        }
      }
    }

    private void OnDataTransmissionStatus(DataTransmissionStatusEventArgs args)
    {
      // With no subscribers the event is null, so the status is dropped instead of raising a
      // NullReferenceException.
      if (DataTransmissionEvent != null)
      {
        DataTransmissionEvent(args);
      }
    }
  }
}
