/*
 * Turns a password into a reversible text form and back: its UTF-16 bytes are written as hex,
 * digits 1 to 4 become G to J and dashes become bars, and decoding undoes each step.
 */
using System;
using System.Text;



namespace FashionApp.Classes
{
    public class DataWork
    {
     
        public string Encode_Password(string Password)
        {
            return BitConverter.ToString(Encoding.Unicode.GetBytes(Password)).Replace("1", "G").Replace("2", "H").Replace("3","I").Replace("4","J").Replace("-", "|");
        }
        public string Decode_Password(string hex)
        {
            string HEX_DECODE = "";
            try
            {
                // For example, "A" encodes to "JG|00"; removing bars and restoring digits gives
                // "4100", the bytes 0x41 0x00, which decode back to "A".
                hex = hex.Replace("|", "").Replace("J","4").Replace("I","3").Replace("H","2").Replace("G","1");
                byte[] arrBytes = new byte[hex.Length / 2];

                for (var i = 0; i < arrBytes.Length; i++)
                {
                    arrBytes[i] = Convert.ToByte(hex.Substring(i * 2, 2), 16);
                }


                HEX_DECODE = Encoding.Unicode.GetString(arrBytes);
            }
            catch (Exception er)
            {
                HEX_DECODE = "";

            }
            return HEX_DECODE;
        }
    }
}
