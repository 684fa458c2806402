// STAND-IN for Windows Management Instrumentation (System.Management), which Mono does not
// implement. A plain stand-in of the Windows host: it holds only the members that SyreLio's
// ComputerInformation calls, fills the classes it can from what this machine tells .NET, and
// has no instances of the others.
using System.Collections;
using System.Collections.Generic;

namespace System.Management
{
    public class ManagementClass
    {
        private readonly string className;

        /// <summary>
        /// The path is kept as given and matched only as a bare class name, so a path with a
        /// namespace, which System.Management resolves, gives no instances in this stub.
        /// </summary>
        public ManagementClass(string path)
        {
            className = path;
        }

        public ManagementObjectCollection GetInstances()
        {
            var instances = new List<ManagementObject>();
            switch (className)
            {
                case "Win32_ComputerSystem":
                    instances.Add(new ManagementObject(
                        new PropertyData("Name", Environment.MachineName),
                        new PropertyData("UserName", Environment.UserName),
                        new PropertyData("Domain", Environment.UserDomainName)));
                    break;
                case "Win32_Processor":
                    instances.Add(new ManagementObject(
                        new PropertyData("NumberOfCores", (uint)Environment.ProcessorCount)));
                    break;
                case "Win32_OperatingSystem":
                    instances.Add(new ManagementObject(
                        new PropertyData("Caption", Environment.OSVersion.VersionString),
                        new PropertyData("OSArchitecture", Environment.Is64BitOperatingSystem ? "64-bit" : "32-bit")));
                    break;
            }
            return new ManagementObjectCollection(instances);
        }
    }

    public class ManagementObjectCollection : IEnumerable
    {
        private readonly List<ManagementObject> objects;

        internal ManagementObjectCollection(List<ManagementObject> objects)
        {
            this.objects = objects;
        }

        public IEnumerator GetEnumerator()
        {
            return objects.GetEnumerator();
        }
    }

    public class ManagementObject
    {
        internal ManagementObject(params PropertyData[] properties)
        {
            Properties = new PropertyDataCollection(properties);
        }

        public PropertyDataCollection Properties { get; private set; }

        public object GetPropertyValue(string propertyName)
        {
            foreach (PropertyData property in Properties)
            {
                if (string.Equals(property.Name, propertyName, StringComparison.OrdinalIgnoreCase))
                    return property.Value;
            }
            // An unknown property throws ArgumentOutOfRangeException in this stub;
            // System.Management throws ManagementException.
            throw new ArgumentOutOfRangeException(nameof(propertyName));
        }
    }

    public class PropertyDataCollection : IEnumerable
    {
        private readonly PropertyData[] properties;

        internal PropertyDataCollection(PropertyData[] properties)
        {
            this.properties = properties;
        }

        public IEnumerator GetEnumerator()
        {
            return properties.GetEnumerator();
        }
    }

    public class PropertyData
    {
        internal PropertyData(string name, object value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; private set; }

        public object Value { get; private set; }
    }
}
