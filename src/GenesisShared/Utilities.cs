using System;

namespace GenesisShared
{
    public static class Utilities
    {
        private const string RandomStringAllowedChars = @"0123456789ABCDEFGHIJKLMNOPQRSTUVWXYZabcdefghijklmnopqrstuvwxyz!@#%^&*()_-+=[{]}:<>|./?";
        private const int RandomStringLengthMin = 1;
        private const int RandomStringLengthMax = 256;

        /// <summary>
        /// Length must be between 1 and 256, and it is checked before random. Each character is
        /// picked with random.Next from the allowed set, so the result is only as unpredictable as
        /// the Random passed in.
        /// </summary>
        public static string RandomString(int length, Random random)
        {
            if (length < RandomStringLengthMin || length > RandomStringLengthMax)
            {
                throw new ArgumentOutOfRangeException("length", length, string.Format("The parameter value should be between {0} and {1}", RandomStringLengthMin, RandomStringLengthMax));
            }

            if (random == null)
            {
                throw new ArgumentException("The parameter must not be null or empty", "random");
            }

            char[] chars = new char[length];

            for (int i = 0; i < length; i++)
            {
                chars[i] = RandomStringAllowedChars[random.Next(RandomStringAllowedChars.Length)];
            }

            return new string(chars);
        }
    }
}
