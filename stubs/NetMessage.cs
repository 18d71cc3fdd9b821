// Stand-in for the Terraria host's NetMessage: there is no server, so a message is written as one line.
using System;

namespace Terraria
{
    public class NetMessage
    {
        public static void SendData(int msgType, int remoteClient, int ignoreClient, string text, int number, float number2, float number3, float number4, float number5)
        {
            Console.WriteLine("message " + msgType + ": " + number + ", " + number2 + ", " + number3 + ", " + number4 + ", " + number5);
        }
    }
}
