/*
 * Encrypts and decrypts byte arrays with AES. The key and IV come from PBKDF2
 * (Rfc2898DeriveBytes), using a passed key string and a salt assembled from internal tables.
 * Encrypt and TryDecrypt both call EnsureTransform first. It derives the key and IV once and
 * caches them in instance fields, so every later call on the same instance shares them. The salt
 * bytes are picked from one table through an index list that the nested IndexMap remaps.
 * TryDecrypt reports decryption failures through its return value, while Encrypt lets exceptions
 * propagate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;

namespace Calvalin.CoinKeeper.Logic.License
{
    public class CryptService : ICryptService
    {
        /// <summary>
        /// AES key bytes. They stay null until the first EnsureTransform and are then reused by
        /// every Encrypt and TryDecrypt call on this instance.
        /// </summary>
        private byte[] _rgbKey;

        /// <summary>
        /// AES IV bytes, taken from the same PBKDF2 output directly after the key bytes.
        /// </summary>
        private byte[] _rgbIV;

        public CryptService()
        {
        }

        /// <summary>
        /// On success it returns true with the plaintext in decryptedData. If decryption throws,
        /// for example when the padding check fails, it returns false and decryptedData stays null.
        /// EnsureTransform runs before the try, so errors during key derivation are not caught
        /// here.
        /// </summary>
        public bool TryDecrypt(byte[] encryptedData, string key, string salt, out byte[] decryptedData)
        {
            decryptedData = null;
            EnsureTransform(key);
            try
            {
                var crypto = new AesManaged();
                var encryptor = crypto.CreateDecryptor(this._rgbKey, this._rgbIV);
                // A null encryptedData makes the MemoryStream constructor throw inside the try, so
                // the method returns false instead of throwing.
                using (var input = new MemoryStream(encryptedData))
                {
                    using (var cryptoStream = new CryptoStream(input, encryptor, CryptoStreamMode.Read))
                    {
                        var bytes = new List<byte>();
                        var readed = 0;
                        // Reads one byte at a time until ReadByte returns -1. The decrypting
                        // stream removes the padding, so the list ends up holding only plaintext
                        // bytes.
                        while ((readed = cryptoStream.ReadByte()) != -1)
                        {
                            bytes.Add((byte)readed);
                        }

                        decryptedData = bytes.ToArray();
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only the message is written to the console; the caller just sees false.
                Console.WriteLine(ex.Message);
            }

            return false;
        }

        /// <summary>
        /// Returns ciphertext only, with no IV prepended. TryDecrypt can read it back only because
        /// EnsureTransform gives it the same derived IV.
        /// </summary>
        public byte[] Encrypt(byte[] data, string key, string salt)
        {
            EnsureTransform(key);
            var crypto = new AesManaged();
            var encryptor = crypto.CreateEncryptor(this._rgbKey, this._rgbIV);
            using (var input = new MemoryStream())
            {
                using (var cryptoStream = new CryptoStream(input, encryptor, CryptoStreamMode.Write))
                {
                    cryptoStream.Write(data, 0, data.Length);
                }

                // The CryptoStream is disposed before this point, which writes the final padded
                // block; reading the buffer earlier would lose that block. MemoryStream.ToArray
                // still works after the stream has been closed.
                return input.ToArray();
            }
        }

        /// <summary>
        /// Derives the material only while either field is null. The key passed on the first call
        /// fixes the key and IV for the instance, and later key arguments have no effect.
        /// </summary>
        private void EnsureTransform(string key)
        {
            if (this._rgbKey != null && this._rgbIV != null)
            {
                return;
            }

            // Placeholder values: the real salt tables are not kept in source.
            var saltSource = new byte[]
            {
                0x00 /* SALT_SOURCE_PLACEHOLDER */
            };
            var saltBounds = new byte[]
            {
                0x00 /* SALT_BOUNDS_PLACEHOLDER */
            };
            int[] indexes = new int[]
            {
                25, 443, 275, 91, 113, 157, 254, 471, 420, 240, 191, 268, 136, 151, 187, 195, 147, 476, 168, 171, 317, 276, 300, 285, 40, 45, 302, 145, 128, 292, 387, 215, 212, 380, 295, 366, 167, 446, 78, 123, 86, 294, 298, 130, 175, 403, 190, 139, 29, 216, 152, 254, 138, 168, 130, 309, 230, 394, 296, 247, 490, 308, 393, 297, 154, 396, 469, 6, 476, 284, 4, 7, 447, 451, 18, 63, 137, 131, 154, 231, 314, 407, 349, 381, 302, 79, 322, 415, 226, 399, 396, 161, 469, 293, 118, 78, 347, 346, 111, 112, 265, 59, 484, 298, 401, 245, 405, 256, 366, 51, 487, 315, 168, 397, 350, 328, 338, 99, 179, 75, 48, 122, 394, 364, 19, 445, 22, 149, 50, 273, 157, 380, 264, 103, 244, 499, 239, 451, 31, 473, 240, 223, 236, 150, 350, 274, 267, 105, 274, 173, 56, 197, 296, 338, 454, 384, 295, 381, 54, 402, 5, 454, 225, 393, 310, 263, 79, 18, 47, 76, 61, 233, 325, 5, 19, 350, 326, 55, 409, 134, 150, 140, 95, 147, 267, 203, 155, 371, 292, 480, 420, 221, 404, 455, 412, 7, 397, 230, 130, 499, 447, 212, 195, 139, 23, 415, 102, 148, 71, 251, 229, 423, 88, 73, 481, 284, 49, 270, 480, 303, 366, 348, 387, 47, 128, 348, 37, 186, 482, 103, 248, 177, 483, 158, 405, 226, 51, 21, 166, 483, 153, 384, 390, 489, 113, 71, 334, 356, 326, 63, 470, 211, 247, 27, 251
            };
            var indexMap = new CryptService.IndexMap();
            // The salt length is the difference of two table entries. The loop walks i over that
            // range and stores at i minus the start, so the first copied byte lands at index 0.
            // For example, a start of 3 and an end of 7 give four salt bytes, taken through
            // indexes[3] to indexes[6].
            var saltBytes = new byte[saltSource[47] - saltBounds[410]];
            for (int i = saltBounds[410]; i < saltSource[47]; i++)
            {
                // Each salt byte comes from saltSource at the position indexes[i], after IndexMap
                // has remapped it.
                saltBytes[i - saltBounds[410]] = saltSource[indexMap.GetIndex(indexes[i])];
            }

            // Successive GetBytes calls continue one output stream, so the IV bytes follow the key
            // bytes. Swapping the two calls would change both values.
            var deriveBytes = new Rfc2898DeriveBytes(key, saltBytes);
            var crypto = new AesManaged();
            // KeySize and BlockSize are in bits, and shifting by 3 divides by 8. With the
            // AesManaged defaults of 256 and 128 this gives 32 key bytes and 16 IV bytes.
            this._rgbKey = deriveBytes.GetBytes(crypto.KeySize >> 3);
            this._rgbIV = deriveBytes.GetBytes(crypto.BlockSize >> 3);
        }

        /// <summary>
        /// Identity mapping that returns the index unchanged; IndexMap overrides it.
        /// </summary>
        private class IndexMapBase
        {
            public virtual int GetIndex(int i)
            {
                return i;
            }
        }

        private sealed class IndexMap : IndexMapBase
        {
            private int[] _divisors = new int[]
            {
                489, 481, 110, 363, 163, 296, 361, 42, 252, 474, 435, 405, 120, 179, 97, 375, 41, 167, 224, 317, 207, 251, 196, 5, 293, 497, 459, 285, 21, 406, 275, 310, 185, 154, 250, 76, 145, 45, 102, 141, 261, 157, 415, 198, 84, 263, 84, 257, 444, 205, 108, 32, 499, 97, 96, 178, 296, 455, 113, 87, 151, 316, 439, 110, 212, 277, 489, 421, 95, 334, 290, 283, 222, 18, 209, 175, 252, 99, 409, 114, 200, 3, 171, 434, 255, 459, 371, 75, 441, 472, 86, 223, 450, 268, 351, 477, 434, 397, 489, 409, 10, 485, 348, 329, 5, 104, 360, 64, 341, 136, 307, 221, 14, 140, 0, 427, 365, 171, 258, 235, 343, 91, 432, 185, 323, 305, 435, 392, 13, 104, 315, 187, 258, 272, 307, 479, 489, 31, 433, 328, 93, 199, 316, 206, 129, 494, 291, 264, 444, 46, 42, 42, 384, 385, 94, 323, 227, 75, 22, 25, 114, 329, 130, 13, 42, 108, 405, 307, 11, 5, 136, 100, 226, 212, 193, 300, 207, 46, 91, 499, 77, 360, 369, 487, 489, 485, 56, 244, 230, 198, 74, 182, 20, 428, 192, 493, 472, 104, 13, 328, 287, 244, 173, 445, 468, 181, 172, 396, 395, 108, 266, 482, 345, 324, 451, 432, 309, 202, 321, 49, 135, 301, 294, 182, 218, 391, 427, 281, 243, 11, 128, 311, 151, 483, 233, 95, 14, 45, 36, 56, 176, 354, 423, 180, 63, 273, 388, 337, 209, 300, 65, 191, 360, 2, 199, 475, 93, 189, 211, 372, 167, 126, 360, 338, 432, 411, 58, 164, 260, 178, 44, 471, 493, 20, 484, 444, 440, 291, 482, 242, 298, 237, 70, 370, 344, 2, 451, 312, 51, 321, 37, 350, 285, 358, 12, 204, 361, 403, 195, 119, 332, 96, 354, 466, 2, 327, 121, 490, 157, 197, 24, 280, 138, 389, 335, 316, 341, 1, 326, 227, 50, 154, 469, 141, 345, 448, 117, 26, 17, 157, 322, 449, 133, 284, 218, 17, 98, 180, 34, 27, 160, 449, 486, 323, 270, 382, 381, 143, 12, 64, 87, 334, 385, 38, 296, 383, 462, 70, 248, 484, 228, 441, 455, 130, 36, 75, 293, 315, 119, 452, 435, 197, 488, 261, 140, 216, 269, 430, 344, 462, 485, 46, 278, 33, 428, 381, 494, 3, 247, 142, 224, 283, 60, 82, 91, 463, 460, 225, 183, 54, 113, 450, 299, 50, 78, 40, 55, 352, 109, 415, 388, 459, 322, 105, 260, 444, 380, 373, 39, 73, 115, 68, 132, 64, 339, 485, 397, 438, 183, 99, 160, 416, 320, 429, 73, 26, 224, 173, 273, 483, 1, 120, 463, 174, 27, 155, 151, 496, 243, 106, 65, 22, 41, 83, 393, 196, 129, 370, 477, 52, 315, 382, 78, 125, 414, 268, 495, 147, 78, 104, 293, 384, 130, 433, 7, 93, 26, 48, 171, 142, 355, 27, 460, 130, 283, 278, 337, 195, 14, 305, 31, 76, 94, 169, 190, 116, 490, 30, 166, 434
            };
            /// <summary>
            /// Maps i to i modulo the divisor stored at position i, so i must be non-negative and
            /// below the table length. The result is smaller than that divisor and equals i
            /// whenever i is below it. For example, i = 10 with a divisor of 4 gives 2.
            /// </summary>
            public override int GetIndex(int i)
            {
                return i % _divisors[i];
            }
        }
    }
}
