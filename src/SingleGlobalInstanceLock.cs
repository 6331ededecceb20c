/*
 * Creates or opens a named system mutex built from the assembly's GuidAttribute, and lets callers
 * tell through IsCreated whether this instance is the first on the machine. The Global prefix puts
 * the name in the namespace shared by all sessions. The access rule gives the world SID full
 * control, so instances running under other accounts can open the same mutex.
 */
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Scada.WebEngine.DeploymentTool.Applications
{
    internal class SingleGlobalInstanceLock : IDisposable
    {
        private readonly bool _isCreated;
        private readonly Mutex _mutex;

        public SingleGlobalInstanceLock()
        {
            // Throws if the assembly carries no GuidAttribute, because GetValue(0) on the empty
            // array fails.
            string applicationGuid = ((GuidAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(GuidAttribute), false).GetValue(0)).Value;
            string mutexId = string.Format("Global\\{{{0}}}", applicationGuid);
            // The mutex is not taken here; the out value only records whether this call created
            // the name.
            _mutex = new Mutex(false, mutexId, out _isCreated);
            var rule = new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null), MutexRights.FullControl, AccessControlType.Allow);
            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(rule);
            _mutex.SetAccessControl(securitySettings);
        }

        public bool IsCreated
        {
            get { return _isCreated; }
        }

        /// <summary>
        /// Releases this handle; once every instance has released its handle, the name is gone and
        /// a later start sees IsCreated as true.
        /// </summary>
        public void Dispose()
        {
            if (_mutex != null)
            {
                _mutex.Dispose();
            }
        }
    }
}
