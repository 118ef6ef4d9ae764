/*
 * Tests connectivity by opening a read stream to a fixed web address: success returns true, any
 * exception returns false, and the finally block disposes the static client and stream.
 */
using UnityEngine;
using System.Net;
using System.IO;
using System;

namespace lanlevio
{
    public class NetworkChecker
    {

        public static WebClient client;
        public static Stream stream;

        public static bool CheckForInternetConnection()
        {
            try
            {
                client = new WebClient();
                // Only reaching the server matters; nothing is read from the stream.
                stream = client.OpenRead("http://www.google.com");
                return true;
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                if (client != null)
                    client.Dispose();

                if (stream != null)
                    stream.Dispose();
            }
        }
    }
}
