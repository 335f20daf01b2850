/*
 * Returns a per-machine identifier kept in the registry. It tries the local machine branch first,
 * then the current user branch if that throws a SystemException such as denied access. If both
 * fail, the error is logged and an empty string is returned.
 */
using System;
using Microsoft.Win32;
using log4net;
using TelnoVik.GARLENOR.LandaNex.Tools.Extensions;

namespace TelnoVik.GARLENOR.LandaNex.Tools
{
    public class MachineIdGetter : IMachineIdGetter
    {
        public string GetMachineId()
        {
            try
            {
                return GetMachineId(Registry.LocalMachine);
            }
            catch (SystemException)
            {
                try
                {
                    return GetMachineId(Registry.CurrentUser);
                }
                catch (SystemException exception)
                {
                    log.Error("Ошибка при получении MachineId", exception);
                    return string.Empty;
                }
            }
        }

        private string GetMachineId(RegistryKey rootRegistryBranch)
        {
            using(var registryKey = rootRegistryBranch.OpenSubKey(landaNexRegistryKeyPath))
            {
                if(registryKey != null)
                    return registryKey.GetValue(machineIdParameterName).ToString();
            }
            // When there is no key yet, a new id is made from a fresh GUID, stored and returned.
            // If the key cannot be created, the id is returned without being stored, so the next
            // call makes another.
            var machineId = Guid.NewGuid().ToNumericString();
            using(var registryKey = rootRegistryBranch.CreateSubKey(landaNexRegistryKeyPath))
            {
                if(registryKey != null)
                    registryKey.SetValue(machineIdParameterName, machineId);
            }
            return machineId;
        }

        private const string machineIdParameterName = "MachineId";
        private const string landaNexRegistryKeyPath = @"SOFTWARE\SOLVERIO Kontur\Kontur-Extern Lite";
        private static readonly ILog log = LogManager.GetLogger(string.Empty);
    }
}
