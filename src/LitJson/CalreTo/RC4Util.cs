/*
 * Applies the RC4 stream cipher to a byte array in place, keyed by an ASCII string. The cipher
 * XORs a keystream into the data, so calling Cipher again with the same key restores the input.
 */
using System.Text;

namespace LitJson.CalreTo
{
    // RC4暗号
    public class RC4Util
    {
        public RC4Util()
        {
        }

        // Comminucation
        public static void Cipher( ref byte[] bytes, string skey)
        {
            // Encoding.ASCII turns characters outside ASCII into '?' bytes. An empty key makes the
            // modulo by the key length below divide by zero and throw.
            byte[] key = Encoding.ASCII.GetBytes(skey);

            byte[] s = new byte[256];
            byte[] k = new byte[256];
            byte temp;
            int i = 0, j = 0;

            for (i = 0; i < 256; i++)
            {
                s[i] = (byte)i;
                k[i] = key[i % key.GetLength(0)];
            }

            j = 0;
            // Key scheduling mixes the repeated key bytes into the permutation s, so the later
            // keystream depends on the whole key.
            for (i = 0; i < 256; i++)
            {
                j = (j + s[i] + k[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
            }

            i = j = 0;
            // Each step advances i and j, swaps two entries and XORs one keystream byte into the
            // data; an empty array is left unchanged.
            for (int x = 0; x < bytes.GetLength(0); x++)
            {
                i = (i + 1) % 256;
                j = (j + s[i]) % 256;
                temp = s[i];
                s[i] = s[j];
                s[j] = temp;
                int t = (s[i] + s[j]) % 256;
                bytes[x] ^= s[t];
            }
        }
    }
}
