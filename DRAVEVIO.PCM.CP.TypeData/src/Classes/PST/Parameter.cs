/*
 * Keeps one parameter value in memory, together with its owning navigator object and data server.
 * The value starts as the boxed integer 25. Either SetValue overload replaces it as a whole. Both
 * GetValue overloads return it unchanged and ignore the presentation format. Both IsValid
 * overloads report true.
 */
using DRAVEVIO.PCM.PCMInterfaces;
using DRAVEVIO.PCM.PCMInterfaces.Data.ParameterDataServer;

namespace DRAVEVIO.PCM.CP.TypeData.Classes.PST
{
  public class Parameter : IParameter
  {
    private IPCMNavigatorStructureObject _owner;
    private IParameterDataServer _dataServer;
    private IParameterTypeData _typeData;
    /// <summary>
    /// Held as object, so whatever SetValue receives is stored as is, and GetValue hands back that
    /// same reference.
    /// </summary>
    private object _paramvalue;

    public Parameter(IPCMNavigatorStructureObject owner, IParameterDataServer dataServer)
    {
      _owner = owner;
      _dataServer = dataServer;
      _paramvalue = 25;
    }

    #region IParameter Members

    public IPCMNavigatorStructureObject Owner
    {
      get { return _owner; }
    }

    public IParameterDataServer ParameterDataServer
    {
      get { return _dataServer; }
    }

    /// <summary>
    /// The constructor never assigns this, so it reads null until a caller sets it.
    /// </summary>
    public IParameterTypeData TypeData
    {
      get
      {
        return _typeData;
      }
      set
      {
        _typeData = value;
      }
    }

    public event ParameterEventHandler parameterChanged;

    public void OnParameterChanged(string nativeName, IPCMNavigatorStructureObject nso, object oldValue, object newValue, string userName, string computerName)
    {
    }

    public object GetValue()
    {
      return _paramvalue;
    }

    public object GetValue(PresentationFormat presentationFormat)
    {
      return _paramvalue;
    }

    public bool IsValid()
    {
      return true;
    }

    public bool IsValid(object valueToCheck)
    {
      return true;
    }

    public void SetValue(object newValue)
    {
      _paramvalue = newValue;
    }

    public void SetValue(object newValue, PresentationFormat presentationFormat)
    {
      _paramvalue = newValue;
    }

    #endregion
  }
}
