using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Threading;

/// <summary>
/// Reads input from <see cref="Console"/> in a non blocking way.
/// </summary>
public class ConsoleReader : IDisposable
{
    private readonly Data m_data = new Data();

    private class Data
    {
        public volatile bool Running = true;
        public StringBuilder Text = new StringBuilder(256);
        public Queue<int> Lengths = new Queue<int>(16);
    }

    public readonly Thread ReaderThread;

    public ConsoleReader()
    {
        ReaderThread = new Thread(() => Read(m_data));
        ReaderThread.Name = "ConsoleReader";
        ReaderThread.IsBackground = true;
        ReaderThread.Start();
    }

    /// <summary>
    /// Stops read thread to allow safe dispose.
    /// </summary>
    ~ConsoleReader()
    {
        if (m_data != null)
        {
            m_data.Running = false;
        }
    }
    public void Dispose()
    {
        GC.SuppressFinalize(this);

        m_data.Running = false;
    }

    /// <summary>
    /// Appends the next line in the internal queue to <paramref name="result"/> and removes it afterwards. This allows to reuse a <see cref="StringBuilder"/> and prevent multiple allocations.
    /// </summary>
    /// <returns>Returns true if a line was appended to <paramref name="result"/> and false if empty.</returns>
    public bool FetchLine(StringBuilder result)
    {
        lock (m_data)
        {
            if (m_data.Lengths.Count > 0)
            {
                var length = m_data.Lengths.Dequeue();

                for (int a = 0; a < length; a++)
                {
                    result.Append(m_data.Text[a]);
                }

                m_data.Text.Remove(0, length);

                return true;
            }

            return false;
        }
    }
    /// <summary>
    /// Assigns the next line in the internal queue to <paramref name="result"/> and removes it afterwards.
    /// </summary>
    /// <returns>Returns true if a line was assigned and false if empty.</returns>
    public bool FetchLine(out string result)
    {
        lock (m_data)
        {
            if (m_data.Lengths.Count > 0)
            {
                var length = m_data.Lengths.Dequeue();
                result = m_data.Text.ToString(0, length);
                m_data.Text.Remove(0, length);

                return true;
            }

            result = null;

            return false;
        }
    }

    private static void Read(Data data)
    {
        using (StreamReader reader = new StreamReader(Console.OpenStandardInput()))
        {
            char[] line = new char[256];

            while (data.Running)
            {
                var length = ReadLine(reader, ref line);

                if (length == -1)
                {
                    return;
                }

                lock (data)
                {
                    data.Text.Append(line, 0, length);
                    data.Lengths.Enqueue(length);
                }
            }
        }
    }

    private static int ReadLine(TextReader reader, ref char[] result)
    {
        int length = 0;

        while (true)
        {
            int readChar = reader.Read();

            if (readChar == -1)
            {
                return length > 0 ? length : -1;
            }

            if (readChar == '\n' || readChar == '\r')
            {
                if (readChar == '\r' && reader.Peek() == '\n')
                {
                    // Remove read of whole line ending, not just the return carriage
                    reader.Read();
                }

                return length;
            }

            if (result.Length <= length)
            {
                ArrayHelper.EnsureCapacity(ref result, length + 1);
            }

            result[length] = (char)readChar;

            length++;
        }
    }
}
