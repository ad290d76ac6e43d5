// Stand-in for the maker's framework (Fensanix.Foundation): keeps the feedback modules in memory, per company.
using System.Collections.Generic;
using Fensanix.Foundation.Feedback.Model;

namespace Fensanix.Foundation.Feedback.Control
{
    public static class Controller
    {
        private static readonly List<FeedbackModule> s_modules = new List<FeedbackModule>();

        /// <summary>Returns the module with this code for the company, made on first use.</summary>
        public static FeedbackModule AddFeedbackModule(string code, string name, string companyDb)
        {
            lock (s_modules)
            {
                FeedbackModule module = s_modules.Find(m => m.Code == code && m.CompanyDb == companyDb);
                if (module == null)
                {
                    module = new FeedbackModule(code, name, companyDb);
                    s_modules.Add(module);
                }
                return module;
            }
        }

        /// <summary>The modules collected for the company.</summary>
        public static IList<FeedbackModule> GetFeedbackModules(string companyDb)
        {
            lock (s_modules)
            {
                return s_modules.FindAll(m => m.CompanyDb == companyDb);
            }
        }
    }
}
