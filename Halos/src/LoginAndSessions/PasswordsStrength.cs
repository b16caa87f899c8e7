/*
 * Scores a password by adding fixed weights for length thresholds and for the kinds of ASCII
 * characters it contains, giving a value from 0 up to 1.0.
 */
namespace Halos.LoginAndSessions
{
    internal class PasswordsStrength
    {
        public static double computeStrength(string password)
        {
            double strength = 0;
            bool lengthRuleSix = false;
            bool lengthRuleFour = false;
            bool mixedCase = false;
            bool hasSymbolNumber = false;
            bool symbols = false;
            bool upper = false;
            bool lower = false;
            bool number = false;

            // A length above six also passes the above-four test, so a seven-character password
            // earns both .3 and .2.
            if (password.Length > 6)
                lengthRuleSix = true;

            if (password.Length > 4)
                lengthRuleFour = true;

            // Non-ASCII characters are encoded as '?', which falls outside all three ranges below
            // and so counts as a symbol.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(password);
            foreach (byte b in bytes)
            {
                if (b >= 0x30 && b <= 0x39)
                    number = true;
                if (b >= 0x61 && b <= 0x7a)
                    lower = true;
                if (b >= 0x41 && b <= 0x5a)
                    upper = true;
                if (!((b >= 0x30 && b <= 0x39) || (b >= 0x61 && b <= 0x7a) || (b >= 0x41 && b <= 0x5a)))
                    symbols = true;
            }

            if (upper && lower)
                mixedCase = true;

            // Set when a digit appears alongside any letter; no symbol is needed.
            if (number && (upper || lower))
                hasSymbolNumber = true;

            // Example: "abc123" has length six, so it earns only the .2 length bonus plus .2 for
            // digit and letter, about 0.4 in total.
            if (lengthRuleSix)
                strength += .3;
            if (lengthRuleFour)
                strength += .2;
            if (mixedCase)
                strength += .1;
            if (hasSymbolNumber)
                strength += .2;
            if (symbols)
                strength += .2;
            return strength;
        }
    }
}
