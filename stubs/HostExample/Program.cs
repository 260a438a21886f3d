// Stand-in for the host engineering tool: it does the host's part for each job of the package. It loads the
// package through an object-type factory, makes an IED object of a returned object type (its properties from
// the command line, e.g. IP=127.0.0.1), reaches the job's entry class as the host would, runs it and prints
// what came back.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Reflection;
using DRAVEVIO.PCM.PCMInterfaces;

namespace HostExample
{
    /// <summary>Marks a static int method (string[] args) as the verb of a job.</summary>
    [AttributeUsage(AttributeTargets.Method)]
    public class VerbAttribute : Attribute
    {
        public VerbAttribute(string name) { Name = name; }
        public string Name { get; private set; }
    }

    public static partial class Program
    {
        /// <summary>The factory the host is registered with: assembly file and type name.</summary>
        public const string FactoryAssembly = "DRAVEVIO.PCM.CP.ObjectTypeFactory.RE630.dll";
        public const string FactoryType = "DRAVEVIO.PCM.CP.ObjectTypeFactory.REx630.Factory";

        public static int Main(string[] args)
        {
            Dictionary<string, MethodInfo> verbs = new Dictionary<string, MethodInfo>();
            foreach (MethodInfo method in typeof(Program).GetMethods(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
            {
                VerbAttribute attribute = (VerbAttribute)Attribute.GetCustomAttribute(method, typeof(VerbAttribute));
                if (attribute != null) verbs[attribute.Name] = method;
            }
            MethodInfo verb;
            if (args.Length == 0 || !verbs.TryGetValue(args[0], out verb))
            {
                Console.WriteLine("usage: HostExample <verb> [Name=Value ...]\nverbs: " + string.Join(", ", verbs.Keys));
                return 2;
            }
            // The factory turns its assembly's code base into a path without the leading '/', which
            // resolves from the root folder only.
            Directory.SetCurrentDirectory("/");
            try
            {
                return (int)verb.Invoke(null, new object[] { args });
            }
            catch (Exception ex)
            {
                if (ex is TargetInvocationException) ex = ex.InnerException;
                Console.WriteLine("failed: " + ex.Message);
                if (Environment.GetEnvironmentVariable("HOSTEXAMPLE_TRACE") != null) Console.WriteLine(ex);
                return 1;
            }
        }

        /// <summary>Loads the package's object types through the factory, as the host does at start.</summary>
        public static IPCMObjectType[] LoadObjectTypes()
        {
            string location = Path.GetDirectoryName(typeof(Program).Assembly.Location);
            Assembly factoryAssembly = Assembly.LoadFrom(Path.Combine(location, FactoryAssembly));
            IPCMObjectTypeFactory factory = (IPCMObjectTypeFactory)factoryAssembly.CreateInstance(FactoryType);
            return factory.GetObjectTypes();
        }

        /// <summary>
        /// Makes an IED object of the object type named by the argument Type=... (else the first one), under a
        /// project root, with the object type's properties and the Name=Value pairs of the command line.
        /// </summary>
        public static NavigatorObject CreateIed(string[] args, Kernel kernel)
        {
            Dictionary<string, string> values = new Dictionary<string, string>();
            for (int i = 1; i < args.Length; i++)
            {
                int eq = args[i].IndexOf('=');
                if (eq > 0) values[args[i].Substring(0, eq)] = args[i].Substring(eq + 1);
            }
            IPCMObjectType[] types = LoadObjectTypes();
            IPCMObjectType objectType = Array.Find(types, t => !values.ContainsKey("Type") || t.Name == values["Type"]);
            if (objectType == null) throw new ArgumentException("no object type " + values["Type"]);
            NavigatorObject project = new NavigatorObject("Project", DataStructureObjectType.Project, null, kernel, null);
            NavigatorObject ied = new NavigatorObject(values.ContainsKey("Caption") ? values["Caption"] : "IED1", DataStructureObjectType.Ied, objectType, kernel, project);
            foreach (PropertyDescriptor property in objectType.GetProperties(ied))
                ied.Dso.SetPropertyValue(property.Name, property.GetValue(objectType));
            foreach (KeyValuePair<string, string> value in values)
                ied.Dso.SetPropertyValue(value.Key, value.Value);
            return ied;
        }

        [Verb("types")]
        private static int Types(string[] args)
        {
            foreach (IPCMObjectType objectType in LoadObjectTypes())
            {
                Console.WriteLine("object type " + objectType.Name + " (" + objectType.Type + ")");
                foreach (PropertyDescriptor property in objectType.GetProperties(null))
                {
                    if (property.IsBrowsable)
                        Console.WriteLine("  " + property.DisplayName + " = " + property.GetValue(objectType));
                }
            }
            return 0;
        }
    }
}
