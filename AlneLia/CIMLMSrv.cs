/*
 * Talks to a local named-pipe server. ConnectServer opens the shared static pipe in message mode
 * and blocks until it connects; after that, SendMsg and GetMsg move raw bytes over it.
 * ConnectServer must run before any other method.
 */
using System.IO.Pipes;

namespace AlneLia
{
    public class CIMLMSrv
    {
        public static NamedPipeClientStream mPipeClient;
        public void ConnectServer()
        {
            mPipeClient = new NamedPipeClientStream(".", MLMsg.CPipeMsg.PipeName, PipeDirection.InOut, PipeOptions.Asynchronous);
            mPipeClient.ReadMode = PipeTransmissionMode.Message;
            mPipeClient.Connect();
        }
        public bool isConnected()
        {
            return mPipeClient.IsConnected;
        }
        public void SendMsg(byte[] In_buffer, int In_count)
        {
            mPipeClient.Write(In_buffer, 0, In_count);
        }
        public int GetMsg(byte[] In_buffer, int In_count)
        {
            return mPipeClient.Read(In_buffer, 0, In_count);
        }
    }
}
