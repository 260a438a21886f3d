/*
 * Holds an access point's name, description and router and clock flags as plain read/write
 * properties backed by private fields. The strings start empty rather than null and both flags
 * start false, so a new instance can be read without null checks.
 */
using DRAVEVIO.PCM.Data.EnumTypes;
using System;

namespace DRAVEVIO.PCM.CP.SCLDS.Classes
{
    public class AccessPointDefinition : DRAVEVIO.PCM.PCMInterfaces.Connectivity.IAccessPointDefinition
    {
        private string _accessPtName = string.Empty;
        private string _accessPtDesc = string.Empty;
        private Boolean _isRouter = false;
        private Boolean _isClock = false;

        public String Name
        {
            get { return this._accessPtName; }
            set { this._accessPtName = value; }
        }

        public String Description
        {
            get { return this._accessPtDesc; }
            set { this._accessPtDesc = value; }
        }

        public bool IsRouter
        {
            get { return this._isRouter; }
            set { this._isRouter = value; }
        }

        public bool IsClock
        {
            get { return this._isClock; }
            set { this._isClock = value; }
        }
    }
}
