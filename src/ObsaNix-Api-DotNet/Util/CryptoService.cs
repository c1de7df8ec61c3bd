/*
 * Produces encrypted strings: a random 32-character AES key, AES encryption of UTF-8 text returned
 * as Base64, and RSA PKCS#1 v1.5 encryption returned as Base64 under a fixed public key.
 * AESEncryption stores the encoding, the AES engine and PKCS7 padding in fields, and Encrypt and
 * BouncyCastleCrypto then read those fields, so the private helpers depend on AESEncryption having
 * run first. The RSA method stands on its own and reads none of those fields.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Text;
using Newtonsoft.Json;
using Org.BouncyCastle.Crypto;
using Org.BouncyCastle.Crypto.Encodings;
using Org.BouncyCastle.Crypto.Engines;
using Org.BouncyCastle.Crypto.Paddings;
using Org.BouncyCastle.Math;
using Org.BouncyCastle.OpenSsl;
using Org.BouncyCastle.Crypto.Parameters;
using Org.BouncyCastle.Utilities;
using Org.BouncyCastle.Crypto.Digests;

namespace VallaVo.Util
{
    class CryptoService
    {
        #region Attributes

        #region AES
        /// <summary>
        /// Set to UTF-8 by AESEncryption and used to turn both the plaintext and the key string
        /// into bytes.
        /// </summary>
        private Encoding _encoding;
        private IBlockCipher _blockCipher;
        /// <summary>
        /// Rebuilt on every BouncyCastleCrypto call, so no cipher state carries over from one
        /// message to the next.
        /// </summary>
        private PaddedBufferedBlockCipher _cipher;
        private IBlockCipherPadding _padding;
        #endregion

        #endregion

        #region Methods

        #region AES

        /// <summary>
        /// A GUID string holds exactly 32 hex digits once its four hyphens are removed, so the
        /// Substring keeps all of them; as UTF-8 these 32 characters become 32 bytes, which AES
        /// takes as a 256-bit key.
        /// </summary>
        public string getRandomKey()
        {
            Debug.WriteLine("-------------------GUID");
            string aeskey = System.Guid.NewGuid().ToString().Replace("-", String.Empty).Substring(0, 32);
            Debug.WriteLine("-------------------TERMINA GUID");
            return aeskey;


        }
        /// <summary>
        /// Sets the fields that Encrypt reads before delegating to it; the key string must encode
        /// to 16, 24 or 32 bytes, or the AES engine rejects it when initialized.
        /// </summary>
        public string AESEncryption(string plain, string key)
        {
                       
            Debug.WriteLine("-------------------AES");
            _encoding = System.Text.Encoding.UTF8;
            _blockCipher = new AesEngine();
            _padding = new Pkcs7Padding();
            string message = Encrypt(plain, key);
            Debug.WriteLine("-------------------AES termina");
            return message;
            


        }

        /// <summary>
        /// For example, a 20-byte plaintext pads to 32 bytes, which becomes 44 Base64 characters.
        /// </summary>
        private string Encrypt(string plain, string key)
        {
            byte[] cipherText = BouncyCastleCrypto(true, _encoding.GetBytes(plain), key);
            return Convert.ToBase64String(cipherText);
        }

        /// <summary>
        /// Builds a fresh padded cipher, keys it with the UTF-8 bytes of the key, and runs DoFinal
        /// over the whole input in one call; the engine is used directly with no chaining mode or
        /// IV, and PKCS7 adds a full 16-byte block when the input length is already a multiple of
        /// 16.
        /// </summary>
        private byte[] BouncyCastleCrypto(bool forEncrypt, byte[] input, string key)
        {
            try
            {
                _cipher = _padding == null
                          ? new PaddedBufferedBlockCipher(_blockCipher)
                          : new PaddedBufferedBlockCipher(_blockCipher, _padding);

                //set key
                byte[] keyByte = _encoding.GetBytes(key);
                _cipher.Init(forEncrypt, new KeyParameter(keyByte));
                
                return _cipher.DoFinal(input);
            }
            catch (CryptoException ex)
            {
                // Callers still catch a CryptoException, but only the message is carried over and
                // no inner exception is attached.
                throw new CryptoException(ex.Message);
            }
        }

        #endregion

        #region RSA

        /// <summary>
        /// PKCS#1 v1.5 padding takes at least 11 bytes, so the UTF-8 input must be no longer than
        /// the modulus length in bytes minus 11, or ProcessBlock rejects it.
        /// </summary>
        public string RsaEncryptWithPublic(string clearText)
        {
            string publicKey = "-----BEGIN PUBLIC KEY-----\n" +
                "MIICIjANBgkqhkiG9w0BAQEFAAOCAg8AMIICCgKCAgEAv0utLFjwHQk+1aLjxl9t" +
                "Ojvt/qFD1HfMFzjYa4d3iFKrQtvxaWM/B/6ltPn6+Pez+dOd59zFmzNHg33h8S0p" +
                "aZ6wmNv3mwp4hCJttGzFvl2hhw8Z+OU9KwGSXgQ+5FNyRyDLp0qt75ayvV0vV8oX" +
                "0Pgubd/NTHzRKk0ubXO8WVWkNhMdsv0HGrhIMDXAWLAQBzDewmICVH9MIJzjoZym" +
                "R7AuNpefD4hoVK8cBMjZ0xRKSPyd3zI6uJyERcR3+N9nxvg4guShP27cnD9qpLt4" +
                "L6YtU0BU+husFXoHL6Y2CsxyzxT9mtorAGe5oRiTC7Z/S9u7pxGN4iozgmAei0MZ" +
                "VbKows/qa9/q0PPzbF/PHSZKou1DJvsJ2PKY3ZPYAT7/u4x8NRiJ/6cssuzsIPUd" +
                "Q9HBzA1ZBMHkpOmkipu1G7ks/GwTfQJkHPW5xHu1EOYvgv/PHr3BJnCMNYKFvf5c" +
                "4Qd0COnnU3jDel1OKl7lUzr+ioqUedX393D/fszdK4hjvtUjo6ThTRNm3y4avY/r" +
                "m+oLu8sZWpyBm4PfN2xGOnFco9SiyCT03XOEuOXokid6BDMi0aue9LKJaQR+KGVc" +
                "/H2p2d2Yu4GdgXS1vq1syaf7V0QPOmamTOyJRZ45UoLfBRB8nYBGDo0mPR7GIon6" +
                "M8SmGGsTo3V0L+Ni9bNJHa8CAwEAAQ==" +
                "\n-----END PUBLIC KEY-----\n";

            byte[] toEncrypt = Encoding.UTF8.GetBytes(clearText);
            Pkcs1Encoding eng = new Pkcs1Encoding(new RsaEngine());

            using (StringReader sr = new StringReader(publicKey))
            {
                BigInteger Exponent = null;
                try
                {
                    Exponent = new BigInteger("65537", 10);
                }
                catch (Exception x)
                {
                    throw new CryptoException(x.Message);
                }
                BigInteger Modulus = new BigInteger("780418005322761659607842924179889154006832553320051416690656072466165170275322295770325817106896722597945156058775129080734471981916002582460054069126008414355879899419136937631777229026581802859423563541010086210908543436824587503073207886680662293899577684049700706749366301568672402616437465956033547494704795416731800062914960716607723533950184123690058593787399552426050533490681303471335906763851433992736029073237843837562086598927727552480691269431440072398770951980715947052873673057745165167446152471802757672938357569091357127850831156642816223652889030406800293031676464020858689948639102165545106942529338981473039432326206678552676686083278097773548065368221397918125751341371132540376486060974459683402799949822196373901869802528166577165979025602422793319682978836245507833956299947480472468636229117358452066661590822749030062783570700676771432708887771319393014644440989423223130444793759920778215512309693240554011019199318200931409984566659557891362488860967612845233153012472608529775231299061052355137030643796495798102329441872301953143874753842054189808555473167514014387890205943095307568032232346961953268535654857626724600277119147312122839225876942042885563400070753490975634059538527469028582596845051311", 10);

                // false marks these as public-key parameters, and Init with true then sets the
                // engine up to encrypt.
                RsaKeyParameters keyParameters = new RsaKeyParameters(false, Modulus, Exponent);
                eng.Init(true, keyParameters);
            }

            // The whole input is encrypted as one block, so the output is one block the length of
            // the modulus, encoded as Base64.
            return Convert.ToBase64String(eng.ProcessBlock(toEncrypt, 0, toEncrypt.Length));
        }

        #endregion

        #endregion
    }
}
