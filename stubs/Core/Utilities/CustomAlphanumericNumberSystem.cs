// Stand-in for the maker's framework (Fensanix.Foundation): counting in the digits and capitals that are allowed.
using System;
using System.Linq;
using System.Numerics;
using System.Text;

namespace Fensanix.Foundation.Utilities
{
    public class CustomAlphanumericNumberSystem
    {
        /// <summary>The digits of the system in order of value: 0-9 then A-Z, without the disallowed ones.</summary>
        public string Characters { get; }

        public CustomAlphanumericNumberSystem(string disallowedCharacters)
        {
            const string all = "0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZ";
            Characters = new string(all.Where(c => (disallowedCharacters ?? string.Empty).IndexOf(c) < 0).ToArray());
            if (Characters.Length < 2)
            {
                throw new ArgumentException("At least two characters must be allowed.", nameof(disallowedCharacters));
            }
        }

        /// <summary>Adds the amount to the value written in this system; the result has no leading zero digits.</summary>
        public string IncrementString(string value, BigInteger amount)
        {
            BigInteger radix = Characters.Length;
            BigInteger number = BigInteger.Zero;
            foreach (char c in value ?? string.Empty)
            {
                int digit = Characters.IndexOf(c);
                if (digit < 0)
                {
                    throw new ArgumentException("The character '" + c + "' is not part of the number system.", nameof(value));
                }
                number = number * radix + digit;
            }
            number += amount;
            if (number.Sign < 0)
            {
                throw new ArgumentOutOfRangeException(nameof(amount), "The result would be negative.");
            }
            StringBuilder result = new StringBuilder();
            do
            {
                result.Insert(0, Characters[(int)(number % radix)]);
                number /= radix;
            }
            while (!number.IsZero);
            return result.ToString();
        }
    }
}
