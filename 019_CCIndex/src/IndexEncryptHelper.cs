/*
 * Collects static hashing and symmetric-cipher helpers, plus two nested singleton classes: one for
 * RSA work and one for MD5 hex strings. Each static call creates a fresh algorithm object, turns
 * its string input into bytes with a fixed encoding, and returns Base64, hex or raw bytes, so both
 * ends of an exchange must use the same method and encoding. The RSA class sends every encrypt,
 * decrypt, sign and verify call through RSAKey. RSAKey loads a key pair from Keys.xml and
 * RSAPublicKey.txt in the working directory, or creates and saves one when Keys.xml is absent.
 * Public-key operations use the public XML and private-key operations use the full XML, so they
 * only work together while those files stay in place between calls.
 */
using System;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace CCIndex
{
    /// <summary>
    /// The outer class has no fields, and each static method works only from its arguments; of all
    /// the code here, only the nested RSACryption reads or writes files.
    /// </summary>
    public class IndexEncryptHelper
    {

        /// <summary> 
        /// sha1 加密计算
        /// </summary> 
        /// <param name="orgString"></param> 
        /// <returns></returns> 
        public static string HashBySha1(string orgString)
        {
            SHA1 sha1 = new SHA1CryptoServiceProvider();
            // Encoding.Unicode gives UTF-16LE bytes, two per character for most text, so this
            // digest differs from a SHA-1 taken over the UTF-8 bytes of the same string; a null
            // orgString throws at GetBytes.
            var encryptbyte = sha1.ComputeHash(Encoding.Unicode.GetBytes(orgString));
            // The 20-byte SHA-1 digest encodes to 28 Base64 characters, the last of which is one
            // '=' because 20 is not a multiple of 3.
            return Convert.ToBase64String(encryptbyte);
        }

        /// <summary> 
        /// sha1 加密计算
        /// </summary> 
        /// <param name="date"></param> 
        /// <param name="key"></param> 
        /// <returns></returns> 
        public static byte[] HashBySha1(byte[] date, string key)
        {
            // Encoding.ASCII replaces every character outside 0–127 with '?', so two keys that
            // differ only in non-ASCII characters give the same HMAC key bytes.
            byte[] keys = Encoding.ASCII.GetBytes(key);

            HMACSHA1 hmacsha1 = new HMACSHA1(keys);
            // Returns the raw 20-byte HMAC-SHA1 tag, not text; a caller that needs a string has to
            // encode it, and a null data array throws.
            return hmacsha1.ComputeHash(date);
        }

        /// <summary>
        /// AES加密-EDC通用版本
        /// </summary>
        /// <param name="SessionKey">SessionKey["key"]（AES秘钥）</param>
        /// <param name="plainStr">待加密内容</param>
        /// <returns>返回Base64.ToBase64String加密后内容</returns>
        public static string AESEncrypt(string SessionKey, string plainStr)
        {
            byte[] toEncryptArray = Encoding.UTF8.GetBytes(plainStr);//需要加密的字符串，UTF8编码

            RijndaelManaged rDel = new RijndaelManaged();

            // SessionKey must be Base64 that decodes to 16, 24 or 32 bytes, the only sizes AES
            // takes; any other length makes this setter throw, and the length chosen selects
            // AES-128, -192 or -256.
            rDel.Key = Convert.FromBase64String(SessionKey); //16位秘钥

            // ECB uses no IV, so the Base64 key is the only thing AESDecrypt needs to share with
            // this method.
            rDel.Mode = CipherMode.ECB;//对称加密所需模式
            rDel.Padding = PaddingMode.PKCS7;//PKCS#7填充模式
            ICryptoTransform cTransform = rDel.CreateEncryptor();//创建AES加密器对象

            // PKCS7 always adds 1 to 16 padding bytes: a 5-byte input becomes one 16-byte block
            // and a 16-byte input becomes two, giving Base64 results of 24 and 44 characters.
            byte[] resultArray = cTransform.TransformFinalBlock(toEncryptArray, 0, toEncryptArray.Length);//加密后的字节数组

            return Convert.ToBase64String(resultArray, 0, resultArray.Length);//字节数组Base64.ToBase64String加密
        }

        //AES解密
        public static string AESDecrypt(string SessionKey, string encryptStr)
        {
            // Throws FormatException if encryptStr is not valid Base64, before any key handling
            // happens.
            byte[] toDecrypt = Convert.FromBase64String(encryptStr);//解密内容Base64.FromBase64String

            RijndaelManaged rDel = new RijndaelManaged();
            rDel.Key = Convert.FromBase64String(SessionKey);
            rDel.Mode = CipherMode.ECB;  //对称解密所需模式
            rDel.Padding = PaddingMode.PKCS7;
            // 128 is the AES block size and the RijndaelManaged default, so this matches the block
            // size AESEncrypt left unchanged.
            rDel.BlockSize = 128;
            ICryptoTransform cTransform = rDel.CreateDecryptor();
            // The decryptor checks and strips the PKCS7 padding and throws CryptographicException
            // when the last block's padding does not check out, which a wrong key usually causes.
            byte[] resultBytes = cTransform.TransformFinalBlock(toDecrypt, 0, toDecrypt.Length);
            // TrimEnd drops trailing NUL characters, so plaintext that ended in NULs comes back
            // shorter; the PKCS7 padding has already been removed at this point.
            return Encoding.UTF8.GetString(resultBytes).TrimEnd('\0');
        }

        /// <summary>
        /// 小写16位
        /// </summary>
        /// <param name="encryptStr"></param>
        /// <returns></returns>
        public static string MD5Encrypt16(string encryptStr)
        {
            string pwd = "";
            // Hashes the text encoded under the name UTF-16LE, two bytes per character for most
            // text, so the result differs from MD5 tools that hash the UTF-8 bytes of the same
            // string.
            pwd = MD5Encrypt(encryptStr, "UTF-16LE");
            // MD5Encrypt returns 32 uppercase hex characters; after lowercasing, Substring(8, 16)
            // keeps characters 8 through 23, the middle half, which is the hex of digest bytes 4
            // to 11, and drops characters 0–7 and 24–31.
            pwd = pwd.ToLower().Substring(8, 16);
            return pwd;
        }

        /// <summary>
        /// 小写32位
        /// </summary>
        /// <param name="encryptStr"></param>
        /// <returns></returns>
        public static string MD5Encrypt32(string encryptStr)
        {
            // Unlike MD5Encrypt16, no ToLower is applied, so the 32 characters come back as
            // uppercase hex exactly as MD5Encrypt builds them.
            string pwd = MD5Encrypt(encryptStr, "UTF-16LE"); ;
            return pwd;
        }

        /// <summary>
        /// Both parameters are object and are turned into strings with ToString; encode must be an
        /// encoding name that Encoding.GetEncoding accepts, and a null argument throws
        /// NullReferenceException at ToString.
        /// </summary>
        private static string MD5Encrypt(object encryptStr, object encode)
        {
            string pwd = "";
            MD5 md5 = MD5.Create();//实例化一个md5对像
            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.GetEncoding(encode.ToString()).GetBytes(encryptStr.ToString()));
            // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式，每个字节两位，格式后的字符是大写字母
                pwd = pwd + s[i].ToString("X2");
            }
            // The 16 digest bytes, two uppercase hex digits each via X2, give a 32-character
            // string built by repeated concatenation.
            return pwd;

        }
        /// <summary>加密
        /// 
        /// </summary>
        /// <param name="Pass"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string EncryPW(string Pass, string Key)
        {
            string pwd = "";

            // The key is taken as ASCII bytes, so any non-ASCII character becomes '?' before
            // HMAC-SHA512 uses it.
            HMACSHA512 md5 = new HMACSHA512(Encoding.ASCII.GetBytes(Key));//实例化一个HMACSHA512对像

            // 加密后是一个字节类型的数组，这里要注意编码UTF8/Unicode等的选择　
            byte[] s = md5.ComputeHash(Encoding.ASCII.GetBytes(Pass));
            // 通过使用循环，将字节类型的数组转换为字符串，此字符串是常规字符格式化所得
            for (int i = 0; i < s.Length; i++)
            {
                // 将得到的字符串使用十六进制类型格式。格式后的字符是小写的字母，如果使用大写（X）则格式后的字符是大写字符 

                pwd = pwd + s[i].ToString("x2");
            }
            // HMAC-SHA512 yields 64 bytes, so the result is always 128 lowercase hex characters,
            // and the same Pass and Key always give the same text.
            return pwd;


        }
        /// <summary>解密
        /// 
        /// </summary>
        /// <param name="strPass"></param>
        /// <param name="Key"></param>
        /// <returns></returns>
        public static string DisEncryPW(string strPass, string Key)
        {
            try
            {
                HMACSHA512 md5 = new HMACSHA512(Encoding.ASCII.GetBytes(Key));//实例化一个HMACSHA512对像

                // Unlike EncryPW, this hashes the UTF-16LE bytes of strPass and returns Base64, so
                // the two methods give different strings for the same inputs: 128 hex characters
                // there, 88 Base64 characters here, since 64 bytes encode to 88.
                byte[] outBytes = md5.ComputeHash(Encoding.GetEncoding("UTF-16LE").GetBytes(strPass));

                return Convert.ToBase64String(outBytes);
            }
            catch
            {
                // Any failure, such as a null Key throwing in GetBytes, returns the input
                // unchanged instead of throwing, so the return value alone does not show whether
                // hashing took place.
                return strPass;
            }

        }

        /// <summary>
        /// DES加密
        /// </summary>
        /// <param name="encryptString">字符串</param>
        /// <param name="key">key</param>
        /// <returns></returns>
        public static string DesEncrypt(string encryptString, string key)
        {

            string sEncryptString = "";
            ////IV向量和Key密钥要求相同。此处，Key密钥为8位

            string sIV = key;  //IV向量

            // DES works on 8-byte blocks with an 8-byte key; with this provider's default CBC mode
            // and PKCS7 padding, the IV set below has to match on decryption.
            SymmetricAlgorithm desc = new DESCryptoServiceProvider();  //调用DES算法

            // Encoding.Default depends on the platform, so DesDecrypt recovers the text only where
            // it resolves to the same encoding.
            byte[] inputByteArray = Encoding.Default.GetBytes(encryptString);

            // The key string must encode to exactly 8 bytes under Encoding.Default or the setter
            // throws; with single-byte characters that means 8 characters.
            desc.Key = Encoding.Default.GetBytes(key);

            // The IV is the same 8 bytes as the key, so encrypting and decrypting need only the
            // one key string.
            desc.IV = Encoding.Default.GetBytes(sIV);

            MemoryStream mStream = new MemoryStream();

            // In Write mode the CryptoStream encrypts whatever is written to it and passes the
            // ciphertext into mStream.
            CryptoStream cStream = new CryptoStream(mStream, desc.CreateEncryptor(), CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            // This writes the final padded block: 10 input bytes become 16 cipher bytes, and 8
            // also become 16, because PKCS7 adds a whole block when the length is already a
            // multiple of 8.
            cStream.FlushFinalBlock();   //确保完成加密

            sEncryptString = Convert.ToBase64String(mStream.ToArray());//加密数据转为Base64编码

            return sEncryptString;

        }



        /// <summary>
        /// DES解密
        /// </summary>
        /// <param name="decryptString">字符串</param>
        /// <param name="key">key</param>
        /// <returns></returns>
        public static string DesDecrypt(string decryptString, string key)
        {

            string sDecrypt = "";
            ////IV向量和Key密钥要求相同。此处，Key密钥为8位

            string sIV = key;   //IV向量

            byte[] inputByteArray = Convert.FromBase64String(decryptString); //加密数据Base64编码转换为字节数组

            SymmetricAlgorithm desc = new DESCryptoServiceProvider(); //调用DES算法

            desc.Key = Encoding.Default.GetBytes(key);

            desc.IV = Encoding.Default.GetBytes(sIV);

            MemoryStream mStream = new MemoryStream();

            // Decryption also runs through a Write-mode CryptoStream: ciphertext goes in and
            // plaintext collects in mStream.
            CryptoStream cStream = new CryptoStream(mStream, desc.CreateDecryptor(), CryptoStreamMode.Write);

            cStream.Write(inputByteArray, 0, inputByteArray.Length);

            // Here FlushFinalBlock checks and strips the PKCS7 padding; a wrong key usually makes
            // it throw CryptographicException, as does a ciphertext length that is not a multiple
            // of 8.
            cStream.FlushFinalBlock();   //确保完成解密

            // Decodes with Encoding.Default, as DesEncrypt encoded, so a round trip keeps only the
            // characters that encoding can represent.
            sDecrypt = Encoding.Default.GetString(mStream.ToArray());//解密数据转换为字符串

            return sDecrypt;

        }

        /// <summary>
        /// RSA密码加密类
        /// </summary>
        public class RSACryption
        {
            /// <summary>
            /// Holds the one shared instance, created on the first read of Instance; the class has
            /// no other fields, so every method reloads the key pair through RSAKey on each call.
            /// </summary>
            private static RSACryption _instance;
            public static RSACryption Instance
            {
                get
                {
                    if (_instance == null) _instance = new RSACryption();
                    return _instance;
                }
            }

            /// <summary>
            /// RSA密钥生成包含2种类型，一种是完整密，一种是不包含私有Component2和Component3,Component4,Component5,Component6,Component7,Component8的公钥文本
            /// </summary>
            /// <param name="xmlKeys">完整密钥</param>
            /// <param name="xmlPublicKey">公钥</param>
            public void RSAKey(out string xmlKeys, out string xmlPublicKey)
            {
                //检查证书是否存在，不存在则生成
                if (!File.Exists("Keys.xml"))
                {
                    // Keys.xml is looked up in the current working directory, so running from
                    // another directory creates and saves a different pair.
                    using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                    {
                        try
                        {
                            // true puts the private parameters into the XML and false gives only
                            // modulus and exponent; the full XML later drives decryption and
                            // signing, the public XML encryption and verification.
                            xmlKeys = rsaProvider.ToXmlString(true);
                            xmlPublicKey = rsaProvider.ToXmlString(false);
                            // FileMode.Create overwrites an existing file, so a leftover
                            // RSAPublicKey.txt is replaced with the new public key.
                            FileStream fs1 = new FileStream("Keys.xml", FileMode.Create, FileAccess.Write);
                            StreamWriter sw = new StreamWriter(fs1);
                            sw.WriteLine(xmlKeys);
                            sw.Flush();
                            sw.Close();
                            FileStream fs2 = new FileStream("RSAPublicKey.txt", FileMode.Create, FileAccess.Write);
                            StreamWriter sw1 = new StreamWriter(fs2);
                            sw1.WriteLine(xmlPublicKey);
                            sw1.Flush();
                            sw1.Close();
                        }
                        catch (Exception ex)
                        {
                            // Any file error leaves the method by exception, so the caller gets no
                            // key pair back.
                            throw ex;
                        }
                    }
                }
                else
                {
                    //从文件获取证书RSA密钥对数据
                    string strKeys = string.Empty;//RSA私钥
                    string strPublicKey = string.Empty;//RSA公钥(仅包含公钥，不包含Component2和Component3,Component4,Component5,Component6,Component7,Component8)

                    try
                    {
                        // Reads both files whole; if either one is missing or unreadable, the
                        // catch below takes over, including the case where Keys.xml exists but
                        // RSAPublicKey.txt does not.
                        StreamReader objKeysStreamReader = new StreamReader("Keys.xml");
                        strKeys = objKeysStreamReader.ReadToEnd();
                        objKeysStreamReader.Close();
                        StreamReader objPublicKeyStreamReader = new StreamReader("RSAPublicKey.txt");
                        strPublicKey = objPublicKeyStreamReader.ReadToEnd();
                        objPublicKeyStreamReader.Close();
                        // The file text is handed out as read, including the newline WriteLine
                        // added, and FromXmlString parses it later.
                        xmlKeys = strKeys;
                        xmlPublicKey = strPublicKey;
                    }
                    catch (Exception)
                    {
                        //若文件读取过程异常，重新生成证书
                        using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                        {
                            // This fresh pair is kept in memory only and is not written back, and
                            // the next call makes yet another, so text encrypted or signed with it
                            // is not recovered or verified by a following call.
                            xmlKeys = rsaProvider.ToXmlString(true);
                            xmlPublicKey = rsaProvider.ToXmlString(false);
                        }
                    }
                }
            }

            /// <summary>
            /// RSA加密
            /// </summary>
            /// <param name="EncryptString">需要进行加密的字符串</param>
            /// <returns></returns>
            public string RSAEncrypt(string EncryptString)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                //获取RSA密钥对数据
                RSAKey(out xmlKeys, out xmlPublicKey);
                //实例化RSACryptoServiceProvider加密对象
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        byte[] PlainTextBArray, CypherTextBArray;
                        string Result;
                        // Only the public key is loaded, so this provider can encrypt but not
                        // decrypt.
                        rsaProvider.FromXmlString(xmlPublicKey);
                        // UnicodeEncoding gives UTF-16LE bytes, and RSADecrypt decodes with the
                        // same encoding.
                        PlainTextBArray = (new UnicodeEncoding()).GetBytes(EncryptString);
                        // false selects PKCS#1 v1.5 padding, which takes 11 bytes of each block:
                        // with a 1024-bit key at most 117 bytes (58 UTF-16 characters) fit, and
                        // longer input throws CryptographicException. The padding is random, so
                        // the same text encrypts differently on each call.
                        CypherTextBArray = rsaProvider.Encrypt(PlainTextBArray, false);
                        // The cipher is as long as the key modulus: a 1024-bit key gives 128
                        // bytes, which is 172 Base64 characters.
                        Result = Convert.ToBase64String(CypherTextBArray);
                        return Result;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            /// <summary>
            /// RSA加密
            /// </summary>
            /// <param name="EncryptString">需要进行加密的byte数组</param>
            /// <returns></returns>
            public string RSAEncrypt(byte[] EncryptString)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                //获取RSA密钥对数据
                RSAKey(out xmlKeys, out xmlPublicKey);
                //实例化RSACryptoServiceProvider加密对象
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        byte[] CypherTextBArray;
                        string Result;
                        rsaProvider.FromXmlString(xmlPublicKey);
                        // This overload skips text encoding, but RSADecrypt turns the plaintext
                        // back into a string as UTF-16, so raw bytes come back as text and not as
                        // the original array.
                        CypherTextBArray = rsaProvider.Encrypt(EncryptString, false);
                        Result = Convert.ToBase64String(CypherTextBArray);
                        return Result;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            /// <summary>
            /// RSA解密
            /// </summary>
            /// <param name="DecryptString">待解密的字符串</param>
            /// <returns></returns>
            public string RSADecrypt(string DecryptString)
            {
                //获取RSA密钥对数据
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                //实例化RSACryptoServiceProvider加密对象
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        byte[] PlainTextBArray, DypherTextBArray;
                        string Result;
                        // Decryption needs the private parameters, so the full XML is loaded; it
                        // succeeds only if this is the same pair that encrypted.
                        rsaProvider.FromXmlString(xmlKeys);
                        // Non-Base64 input throws FormatException here, and the catch passes it
                        // on.
                        PlainTextBArray = Convert.FromBase64String(DecryptString);
                        // The false flag must match the encrypt side's PKCS#1 v1.5 choice; a wrong
                        // key or altered ciphertext throws CryptographicException.
                        DypherTextBArray = rsaProvider.Decrypt(PlainTextBArray, false);
                        Result = (new UnicodeEncoding()).GetString(DypherTextBArray);
                        return Result;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            /// <summary>
            /// RSA解密
            /// </summary>
            /// <param name="DecryptString">待解密的byte数组</param>
            /// <returns></returns> 
            public string RSADecrypt(byte[] DecryptString)
            {
                //获取RSA密钥对数据
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                //实例化RSACryptoServiceProvider加密对象
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        byte[] DypherTextBArray;
                        string Result;
                        rsaProvider.FromXmlString(xmlKeys);
                        // Takes the raw cipher bytes, for example the decoded Base64 from
                        // RSAEncrypt.
                        DypherTextBArray = rsaProvider.Decrypt(DecryptString, false);
                        Result = (new UnicodeEncoding()).GetString(DypherTextBArray);
                        return Result;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// Hash算法字符串,用hash算法加密string
            /// </summary> 
            /// <param name="strSource">待处理字符串</param>
            /// <param name="HashData">处理结果</param>
            /// <returns>获取Hash描述表</returns>
            public bool GetHash(string strSource, out byte[] HashData)
            {
                //从字符串取得Hash描述
                byte[] Buffer;
                // HashAlgorithm.Create with "MD5" gives the platform MD5 implementation, whose
                // digest is always 16 bytes.
                HashAlgorithm MD5 = HashAlgorithm.Create("MD5");
                // The string is hashed as UTF-16LE bytes, so the digest differs from MD5 over
                // UTF-8 text.
                Buffer = (new UnicodeEncoding()).GetBytes(strSource);
                HashData = MD5.ComputeHash(Buffer);
                // Always returns true; failures surface as exceptions, never as false.
                return true;
            }
            /// <summary>
            /// Hash算法字符串,用hash算法加密string
            /// </summary> 
            /// <param name="strSource">待处理字符串</param>
            /// <param name="strHashData">处理结果</param>
            /// <returns>获取Hash描述表</returns>
            public bool GetHash(string strSource, out string strHashData)
            {
                byte[] Buffer;
                HashAlgorithm MD5 = HashAlgorithm.Create("MD5");
                Buffer = (new UnicodeEncoding()).GetBytes(strSource);
                // 16 bytes encode to 24 Base64 characters ending in '=='; the string overloads of
                // SignatureFormatter and SignatureDeformatter decode this form back to bytes.
                strHashData = Convert.ToBase64String(MD5.ComputeHash(Buffer));
                return true;
            }

            /// <summary>
            /// Hash算法文件流，用hash算法加密文件流
            /// </summary>
            /// <param name="objFile">待处理文件流</param>
            /// <param name="HashData">处理结果</param>
            /// <returns></returns>
            public bool GetHash(FileStream objFile, out byte[] HashData)
            {
                //从文件取得Hash描述
                HashAlgorithm MD5 = HashAlgorithm.Create("MD5");
                // ComputeHash reads from the stream's current position to its end, so a stream
                // that was already partly read hashes only the rest.
                HashData = MD5.ComputeHash(objFile);
                // Closes the caller's stream, so it cannot be read again after this call.
                objFile.Close();
                return true;
            }
            /// <summary>
            /// Hash算法文件流，用hash算法加密文件流
            /// </summary>
            /// <param name="objFile">待处理文件流</param>
            /// <param name="strHashData">处理结果</param>
            /// <returns></returns>
            public bool GetHash(FileStream objFile, out string strHashData)
            {
                //从文件取得Hash描述
                HashAlgorithm MD5 = HashAlgorithm.Create("MD5");
                // Same digest as the byte overload, returned as 24 Base64 characters.
                strHashData = Convert.ToBase64String(MD5.ComputeHash(objFile));
                // As in the byte overload, the caller's stream is closed here.
                objFile.Close();
                return true;
            }

            /// <summary>
            /// SignatureFormatter:创建一个数字签名(用RSA签名待签名的Hash描述表)
            /// </summary>
            /// <param name="HashbyteSignature">待处理</param>
            /// <param name="EncryptedSignatureData">处理结果</param>
            /// <returns></returns>
            public bool SignatureFormatter(byte[] HashbyteSignature, out byte[] EncryptedSignatureData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                // Signing needs the private key, so the full XML is used below.
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlKeys);
                        RSAPKCS1SignatureFormatter objFormatter = new RSAPKCS1SignatureFormatter(rsaProvider);
                        // The formatter treats its input as an MD5 digest, so HashbyteSignature
                        // must be 16 bytes, such as GetHash's output; the original data is never
                        // hashed here.
                        objFormatter.SetHashAlgorithm("MD5");
                        // PKCS#1 v1.5 signatures are deterministic and as long as the key modulus,
                        // 128 bytes for a 1024-bit key.
                        EncryptedSignatureData = objFormatter.CreateSignature(HashbyteSignature);
                        return true;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureFormatter:创建一个数字签名(用RSA签名待签名的Hash描述表)
            /// </summary>
            /// <param name="HashbyteSignature">待处理</param>
            /// <param name="strEncryptedSignatureData">处理结果</param>
            /// <returns></returns>
            public bool SignatureFormatter(byte[] HashbyteSignature, out string strEncryptedSignatureData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlKeys);
                        RSAPKCS1SignatureFormatter objFormatter = new RSAPKCS1SignatureFormatter(rsaProvider);
                        objFormatter.SetHashAlgorithm("MD5");
                        // Same signature as the byte overload, returned as Base64 (172 characters
                        // for a 1024-bit key).
                        strEncryptedSignatureData = Convert.ToBase64String(objFormatter.CreateSignature(HashbyteSignature));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureFormatter:创建一个数字签名(用RSA签名待签名的Hash描述表)
            /// </summary>
            /// <param name="strHashbyteSignature">待处理</param>
            /// <param name="EncryptedSignatureData">处理结果</param>
            /// <returns></returns>
            public bool SignatureFormatter(string strHashbyteSignature, out byte[] EncryptedSignatureData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlKeys);
                        RSAPKCS1SignatureFormatter objFormatter = new RSAPKCS1SignatureFormatter(rsaProvider);
                        objFormatter.SetHashAlgorithm("MD5");
                        // strHashbyteSignature is the Base64 form of the digest, as GetHash's
                        // string overload returns; bad Base64 throws FormatException.
                        EncryptedSignatureData = objFormatter.CreateSignature(Convert.FromBase64String(strHashbyteSignature));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureFormatter:创建一个数字签名(用RSA签名待签名的Hash描述表)
            /// </summary>
            /// <param name="strHashbyteSignature">待处理</param>
            /// <param name="strEncryptedSignatureData">处理结果</param>
            /// <returns></returns>
            public bool SignatureFormatter(string strHashbyteSignature, out string strEncryptedSignatureData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlKeys);
                        RSAPKCS1SignatureFormatter objFormatter = new RSAPKCS1SignatureFormatter(rsaProvider);
                        objFormatter.SetHashAlgorithm("MD5");
                        // Base64 digest in, Base64 signature out, so this pairs with the string
                        // overloads of GetHash and SignatureDeformatter.
                        strEncryptedSignatureData = Convert.ToBase64String(objFormatter.CreateSignature(Convert.FromBase64String(strHashbyteSignature)));
                        return true;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }

            /// <summary>
            /// SignatureDeformatter:验证签名(解密Hash描述表验证签名)
            /// </summary>
            /// <param name="HashbyteDeformatter">hash签名</param>
            /// <param name="DeformatterData">原始签名</param>
            /// <returns></returns>
            public bool SignatureDeformatter(byte[] HashbyteDeformatter, byte[] DeformatterData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        // Verification needs only the public key, and it passes only when the pair
                        // on disk is the one that signed.
                        rsaProvider.FromXmlString(xmlPublicKey);
                        RSAPKCS1SignatureDeformatter objDeformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
                        // Uses the same MD5 setting as SignatureFormatter, so the digest here has
                        // to be an MD5 of the same data.
                        objDeformatter.SetHashAlgorithm("MD5");
                        // The first argument is the 16-byte digest and the second is the
                        // signature; a mismatch returns false instead of throwing.
                        if (objDeformatter.VerifySignature(HashbyteDeformatter, DeformatterData))
                            return true;
                        else
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureDeformatter:验证签名(解密Hash描述表验证签名)
            /// </summary>
            /// <param name="strHashbyteDeformatter">hash签名</param>
            /// <param name="DeformatterData">原始签名</param>
            /// <returns></returns>
            public bool SignatureDeformatter(string strHashbyteDeformatter, byte[] DeformatterData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlPublicKey);
                        RSAPKCS1SignatureDeformatter objDeformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
                        objDeformatter.SetHashAlgorithm("MD5");
                        // Only the digest arrives as Base64 here; the signature stays as raw
                        // bytes.
                        if (objDeformatter.VerifySignature(Convert.FromBase64String(strHashbyteDeformatter), DeformatterData))
                            return true;
                        else
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureDeformatter:验证签名(解密Hash描述表验证签名)
            /// </summary>
            /// <param name="HashbyteDeformatter">hash签名</param>
            /// <param name="strDeformatterData">原始签名</param>
            /// <returns></returns>
            public bool SignatureDeformatter(byte[] HashbyteDeformatter, string strDeformatterData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlPublicKey);
                        RSAPKCS1SignatureDeformatter objDeformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
                        objDeformatter.SetHashAlgorithm("MD5");
                        // Here the digest is raw bytes and the signature arrives as Base64, the
                        // form SignatureFormatter's string overloads return.
                        if (objDeformatter.VerifySignature(HashbyteDeformatter, Convert.FromBase64String(strDeformatterData)))
                            return true;
                        else
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
            /// <summary>
            /// SignatureDeformatter:验证签名(解密Hash描述表验证签名)
            /// </summary>
            /// <param name="strHashbyteDeformatter">hash签名</param>
            /// <param name="strDeformatterData">原始签名</param>
            /// <returns></returns>
            public bool SignatureDeformatter(string strHashbyteDeformatter, string strDeformatterData)
            {
                string xmlKeys = string.Empty, xmlPublicKey = string.Empty;
                RSAKey(out xmlKeys, out xmlPublicKey);
                using (RSACryptoServiceProvider rsaProvider = new RSACryptoServiceProvider())
                {
                    try
                    {
                        rsaProvider.FromXmlString(xmlPublicKey);
                        RSAPKCS1SignatureDeformatter objDeformatter = new RSAPKCS1SignatureDeformatter(rsaProvider);
                        objDeformatter.SetHashAlgorithm("MD5");
                        // Both the digest and the signature are decoded from Base64, matching
                        // GetHash and SignatureFormatter's string outputs.
                        if (objDeformatter.VerifySignature(Convert.FromBase64String(strHashbyteDeformatter), Convert.FromBase64String(strDeformatterData)))
                            return true;
                        else
                            return false;
                    }
                    catch (Exception ex)
                    {
                        throw ex;
                    }
                }
            }
        }
        /// <summary>
        /// MD5值计算类
        /// </summary> 
        public class Md5Cryption
        {
            /// <summary>
            /// The single shared instance, created on the first use of Instance; the class keeps no
            /// other state.
            /// </summary>
            private static Md5Cryption _instance;

            public static Md5Cryption Instance
            {
                get
                {
                    if (_instance == null) _instance = new Md5Cryption();
                    return _instance;
                }
            }

            /// <summary> 
            /// 获取大写的MD5签名结果
            /// </summary> 
            /// <param name="value">源字符串</param> 
            /// <returns>加密后的字符串</returns> 
            public string Md5(string value)
            {
                // GetMd5Hash builds lowercase hex and ToUpper raises it, so the result is 32
                // uppercase characters; a new MD5 object is created on every call.
                return GetMd5Hash(MD5.Create(), value).ToUpper();
            }


            ///<summary>
            ///计算加密值
            ///</summary>
            ///<param name="md5Hash">MD5的实例</param>
            ///<param name="input">要加密的字符</param>
            ///<returns></returns>
            private string GetMd5Hash(MD5 md5Hash, string input)
            {

                // Convert the input string to a byte array and compute the hash.
                byte[] data = md5Hash.ComputeHash(Encoding.Default.GetBytes(input));
                // Create a new Stringbuilder to collect the bytes
                // and create a string.
                StringBuilder sBuilder = new StringBuilder();

                // Loop through each byte of the hashed data 
                // and format each one as a hexadecimal string.
                for (int i = 0; i < data.Length; i++)
                {
                    // x2 gives two zero-padded lowercase hex digits per byte, so byte 0x0A becomes
                    // "0a" and 16 bytes give 32 characters; since the input was encoded with
                    // Encoding.Default, the hash of non-ASCII text depends on the platform.
                    sBuilder.Append(data[i].ToString("x2"));
                }

                // Return the hexadecimal string.
                return sBuilder.ToString();
            }

            ///<summary>
            ///验证加密值
            ///</summary>
            ///<param name="md5Hash">MD5的实例</param>
            ///<param name="input">要验证的字符</param>
            ///<param name="hash">加密后的值</param>
            ///<returns></returns>
            private bool VerifyMd5Hash(MD5 md5Hash, string input, string hash)
            {
                // Hash the input.
                string hashOfInput = GetMd5Hash(md5Hash, input);

                // Create a StringComparer an comare the hashes.
                StringComparer comparer = StringComparer.OrdinalIgnoreCase;

                // OrdinalIgnoreCase lets an uppercase hash from Md5 match the lowercase hex
                // computed here, and Compare returns 0 only when the texts are otherwise equal.
                return comparer.Compare(hashOfInput, hash) == 0;
            }


        }
    }
}
