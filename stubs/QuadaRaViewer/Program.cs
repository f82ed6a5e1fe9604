// Stand-in for QuadaRa's remote log viewer (not in the project): listens on TCP, reads
// [int32 length][BinaryFormatter(QuadaRa.MLogData)] frames as MClientSocketManager sends them, prints each entry, never replies.
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Runtime.Serialization.Formatters.Binary;
using System.Threading;
using QuadaRa;

public static class QuadaRaViewer
{
    // usage: mono QuadaRaViewer.exe [port]   (1898 by default; 0 takes a free port)
    public static void Main(string[] args)
    {
        var listener = new TcpListener(IPAddress.Loopback, args.Length > 0 ? int.Parse(args[0]) : 1898);
        listener.Start();
        Console.WriteLine("listening on 127.0.0.1:" + ((IPEndPoint)listener.LocalEndpoint).Port);
        while (true)
        {
            var client = listener.AcceptTcpClient();
            new Thread(() => Read(client)).Start();
        }
    }

    public static void Read(TcpClient client)
    {
        Console.WriteLine("connected " + client.Client.RemoteEndPoint);
        var reader = new BinaryReader(client.GetStream());
        var formatter = new BinaryFormatter();
        try
        {
            while (true)
            {
                var data = (MLogData)formatter.Deserialize(new MemoryStream(reader.ReadBytes(reader.ReadInt32())));
                lock (Console.Out)
                {
                    Console.WriteLine("[{0}] {1} {2}", data.level, data.date.ToString("HH:mm:ss"), data.message);
                    foreach (var frame in data.stackDataList)
                        Console.WriteLine("    at {0} ({1}:{2})", frame.fullMethodName, frame.filePath, frame.line);
                }
            }
        }
        catch (EndOfStreamException) { }
        catch (IOException) { }
        Console.WriteLine("disconnected");
        client.Close();
    }
}
