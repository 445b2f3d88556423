/*
 * Stand-in for WMI, which exists on Windows alone. It answers "select * from CLASS" with the
 * instances in the tab-separated file CLASS.tsv in the folder named by WMI_DATA: the first line
 * names the properties, each further line is one instance.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace System.Management
{
    public class ManagementObjectSearcher
    {
        private readonly string query;

        public ManagementObjectSearcher(string query)
        {
            this.query = query;
        }

        public IEnumerable<ManagementObject> Get()
        {
            string wmiClass = query.Split(' ').Last();
            string[] lines = File.ReadAllLines(Path.Combine(Environment.GetEnvironmentVariable("WMI_DATA"), wmiClass + ".tsv"));
            string[] names = lines[0].Split('\t');
            return lines.Skip(1).Select(line => new ManagementObject(names.Zip(line.Split('\t')).ToDictionary(p => p.First, p => (object)p.Second)));
        }
    }

    public class ManagementObject
    {
        private readonly Dictionary<string, object> properties;

        public ManagementObject(Dictionary<string, object> properties)
        {
            this.properties = properties;
        }

        public object this[string name] => properties[name];
    }
}
