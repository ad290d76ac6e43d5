// Stand-in for the maker's framework (Fensanix.Foundation): the usage-feedback data that modules collect.
using System.Collections.Generic;

namespace Fensanix.Foundation.Feedback.Model
{
    public enum Operation
    {
        /// <summary>Entries with the same name add up their values.</summary>
        Count
    }

    public class ModuleEntry
    {
        public ModuleEntry(string name, int value, Operation operation)
        {
            Name = name;
            Value = value;
            Operation = operation;
        }

        public string Name { get; }

        public int Value { get; internal set; }

        public Operation Operation { get; }
    }

    public class FeedbackModule
    {
        private readonly List<ModuleEntry> m_entries = new List<ModuleEntry>();

        public FeedbackModule(string code, string name, string companyDb)
        {
            Code = code;
            Name = name;
            CompanyDb = companyDb;
        }

        public string Code { get; }

        public string Name { get; }

        public string CompanyDb { get; }

        public IList<ModuleEntry> Entries
        {
            get
            {
                lock (m_entries)
                {
                    return m_entries.ToArray();
                }
            }
        }

        public void AddEntry(ModuleEntry entry)
        {
            lock (m_entries)
            {
                ModuleEntry existing = m_entries.Find(e => e.Name == entry.Name && e.Operation == entry.Operation);
                if (existing != null && entry.Operation == Operation.Count)
                {
                    existing.Value += entry.Value;
                }
                else
                {
                    m_entries.Add(new ModuleEntry(entry.Name, entry.Value, entry.Operation));
                }
            }
        }
    }
}
