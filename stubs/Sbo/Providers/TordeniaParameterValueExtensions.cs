// Stand-in for the maker's framework (Fensanix.Foundation): reading a parameter from a dictionary of parameter values.
using System.Collections.Generic;
using Fensanix.Foundation.Data.Sbo.BusinessObjects;

namespace Fensanix.Foundation.Data.Sbo.Providers
{
    public static class TordeniaParameterValueExtensions
    {
        /// <see cref="TordeniaParameterValueProvider.GetParameterValue{T}"/>
        public static T GetParameterValue<T>(this IDictionary<string, TordeniaParameterValue> parameters, string parameterCode, T defaultValue = default(T))
        {
            return TordeniaParameterValueProvider.GetParameterValue(parameters, parameterCode, defaultValue);
        }
    }
}
