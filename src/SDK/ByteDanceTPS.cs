/*
 * Exposes static encrypt and decrypt entry points on a byte buffer, each taking a serial number
 * and an explicit length.
 */
using UnityEngine;
using App;




namespace SDK
{
    public class ByteDanceTPS
    {
        public static void tps_encrypt(uint serino, byte[] x, int len)
        {
        }

        public static void tps_decrypt(uint serino, byte[] x, int len)
        {
        }
    };
}
