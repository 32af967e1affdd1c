// A small working replacement of outside code that no registry serves (the OSC script: OSC and
// OscMessage), written from its callers: real OSC 1.0 over UDP. Packets are received on a background
// thread and handed to the address handlers on the main thread, in Update.
using System;
using System.Buffers.Binary;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Globalization;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using UnityEngine;

/// <summary>
/// OSC messages travel as OscMessage objects. ToBytes packs one for Send, and Decode unpacks each
/// incoming datagram, including the elements of a bundle, which the receive thread then pushes onto
/// a concurrent queue. startOSC has to be called before anything can arrive; it binds the loopback
/// port only once, while Send opens its own sending socket if none exists yet. Update passes each
/// queued message to the single handler last set for its exact address and drops messages that have
/// no handler. OnDestroy closes both sockets, and this ends the receive loop.
/// </summary>
public delegate void OscMessageHandler(OscMessage message);

public class OscMessage
{
    public string address;
    public List<object> values = new List<object>();

    public OscMessage()
    {
    }

    public OscMessage(string address, params object[] values)
    {
        this.address = address;
        this.values.AddRange(values);
    }

    // Ints are converted; a string is parsed where it can be.
    public float GetFloat(int index)
    {
        object value = values[index];
        if (value is float f)
        {
            return f;
        }
        if (value is int i)
        {
            return i;
        }
        float parsed;
        return float.TryParse(value as string, NumberStyles.Float, CultureInfo.InvariantCulture, out parsed) ? parsed : 0f;
    }

    public override string ToString()
    {
        StringBuilder text = new StringBuilder(address);
        foreach (object value in values)
        {
            text.Append(' ').Append(Convert.ToString(value, CultureInfo.InvariantCulture));
        }
        return text.ToString();
    }

    // An OSC 1.0 message: address, type tags, then big-endian arguments ('f', 'i', 's').
    public byte[] ToBytes()
    {
        List<byte> packet = new List<byte>();
        StringBuilder tags = new StringBuilder(",");
        foreach (object value in values)
        {
            tags.Append(value is float || value is double ? 'f' : value is int ? 'i' : 's');
        }
        WriteString(packet, address);
        WriteString(packet, tags.ToString());
        byte[] word = new byte[4];
        foreach (object value in values)
        {
            if (value is float || value is double)
            {
                BinaryPrimitives.WriteSingleBigEndian(word, Convert.ToSingle(value));
                packet.AddRange(word);
            }
            else if (value is int i)
            {
                BinaryPrimitives.WriteInt32BigEndian(word, i);
                packet.AddRange(word);
            }
            else
            {
                WriteString(packet, Convert.ToString(value, CultureInfo.InvariantCulture));
            }
        }
        return packet.ToArray();
    }

    // Decodes a packet into messages; a bundle's elements are unpacked (its time tag is ignored).
    public static void Decode(byte[] data, int start, int length, List<OscMessage> into)
    {
        int end = start + length;
        int at = start;
        string address = ReadString(data, ref at, end);
        if (address == "#bundle")
        {
            at += 8;
            while (at + 4 <= end)
            {
                int size = BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(at, 4));
                at += 4;
                Decode(data, at, Math.Min(size, end - at), into);
                at += size;
            }
            return;
        }
        OscMessage message = new OscMessage { address = address };
        string tags = at < end ? ReadString(data, ref at, end) : ",";
        for (int t = 1; t < tags.Length; t++)
        {
            switch (tags[t])
            {
                case 'f': message.values.Add(BinaryPrimitives.ReadSingleBigEndian(data.AsSpan(at, 4))); at += 4; break;
                case 'i': message.values.Add(BinaryPrimitives.ReadInt32BigEndian(data.AsSpan(at, 4))); at += 4; break;
                case 's': message.values.Add(ReadString(data, ref at, end)); break;
                default: t = tags.Length; break;
            }
        }
        into.Add(message);
    }

    private static void WriteString(List<byte> packet, string text)
    {
        packet.AddRange(Encoding.UTF8.GetBytes(text ?? string.Empty));
        do
        {
            packet.Add(0);
        }
        while (packet.Count % 4 != 0);
    }

    private static string ReadString(byte[] data, ref int at, int end)
    {
        int zero = Array.IndexOf(data, (byte)0, at, end - at);
        if (zero < 0)
        {
            throw new FormatException("OSC string without its ending zero");
        }
        string text = Encoding.UTF8.GetString(data, at, zero - at);
        at += (zero - at) / 4 * 4 + 4;
        return text;
    }
}

public class OSC : MonoBehaviour
{
    public int inPort = 6969;
    public int outPort = 6161;
    public string outIP = "127.0.0.1";

    private UdpClient receiver;
    private UdpClient sender;
    private readonly ConcurrentQueue<OscMessage> received = new ConcurrentQueue<OscMessage>();
    private readonly Dictionary<string, OscMessageHandler> handlers = new Dictionary<string, OscMessageHandler>();

    // Listens on the loopback interface at inPort.
    public void startOSC()
    {
        if (receiver != null)
        {
            return;
        }
        receiver = new UdpClient(new IPEndPoint(IPAddress.Loopback, inPort));
        sender = new UdpClient();
        Thread thread = new Thread(() => Receive(receiver)) { IsBackground = true, Name = "OSC in " + inPort };
        thread.Start();
    }

    public void SetAddressHandler(string address, OscMessageHandler handler)
    {
        handlers[address] = handler;
    }

    public void Send(OscMessage message)
    {
        if (sender == null)
        {
            sender = new UdpClient();
        }
        byte[] packet = message.ToBytes();
        try
        {
            sender.Send(packet, packet.Length, (outIP ?? "127.0.0.1").Trim(), outPort);
        }
        catch (SocketException e)
        {
            Debug.Log("OSC send to " + outIP + ":" + outPort + " failed: " + e.Message);
        }
    }

    // "x,z,heading" or "/address v1 v2 ...": values separated by commas or spaces, floats where they
    // parse (invariant culture), else strings. Without a leading address the address is "/unity".
    public static OscMessage StringToOscMessage(string text)
    {
        text = (text ?? string.Empty).Trim();
        OscMessage message = new OscMessage { address = "/unity" };
        if (text.StartsWith("/"))
        {
            int space = text.IndexOf(' ');
            message.address = space < 0 ? text : text.Substring(0, space);
            text = space < 0 ? string.Empty : text.Substring(space + 1);
        }
        foreach (string part in text.Split(new[] { ',', ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries))
        {
            float value;
            message.values.Add(float.TryParse(part, NumberStyles.Float, CultureInfo.InvariantCulture, out value) ? value : (object)part);
        }
        return message;
    }

    // Runs on the main thread: hands each received message to the handler of its address.
    private void Update()
    {
        OscMessage message;
        while (received.TryDequeue(out message))
        {
            OscMessageHandler handler;
            if (handlers.TryGetValue(message.address, out handler))
            {
                handler(message);
            }
        }
    }

    private void OnDestroy()
    {
        receiver?.Close();
        sender?.Close();
        receiver = null;
        sender = null;
    }

    private void Receive(UdpClient client)
    {
        IPEndPoint from = new IPEndPoint(IPAddress.Any, 0);
        List<OscMessage> messages = new List<OscMessage>();
        while (true)
        {
            byte[] data;
            try
            {
                data = client.Receive(ref from);
            }
            catch (SocketException) when (receiver == client)
            {
                continue;
            }
            catch (Exception e) when (e is SocketException || e is ObjectDisposedException)
            {
                return;
            }
            messages.Clear();
            try
            {
                OscMessage.Decode(data, 0, data.Length, messages);
            }
            catch (Exception e) when (e is FormatException || e is ArgumentException)
            {
                // A malformed packet is dropped; what was decoded before it is kept.
            }
            foreach (OscMessage message in messages)
            {
                received.Enqueue(message);
            }
        }
    }
}
