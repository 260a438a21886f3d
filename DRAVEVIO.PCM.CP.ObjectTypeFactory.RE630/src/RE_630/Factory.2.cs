/*
 * Overrides the base factory's type location with the directory of the assembly holding this
 * class, taken from its code base.
 */
using System;
using System.IO;
using System.Reflection;
using DRAVEVIO.PCM.CP.ObjectTypeFactory;

namespace DRAVEVIO.PCM.CP.ObjectTypeFactory.RE_630
{
    public class Factory : CPObjectTypeFactory
    {
        protected override string GetTypeLocation()
        {
            String location = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase);
            return location;
        }
    }
}
