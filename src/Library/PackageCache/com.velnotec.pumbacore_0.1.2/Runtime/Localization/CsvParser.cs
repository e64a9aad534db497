using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Reads a CSV text field by field. Quoted fields may contain delimiters, line breaks and doubled quotes.
/// </summary>
public class CsvParser
{
    private readonly TextReader    m_reader;
    private readonly char[]        m_buffer;
    private readonly char          m_delimiter;
    private readonly char          m_quote;
    private readonly StringBuilder m_field = new StringBuilder();
    private int                    m_position;
    private int                    m_length;

    public CsvParser(TextReader reader, int bufferSize, char delimiter, char quote)
    {
        m_reader    = reader;
        m_buffer    = new char[bufferSize];
        m_delimiter = delimiter;
        m_quote     = quote;
    }

    /// <summary>
    /// True once the last field of the current record has been read (before the first record too).
    /// </summary>
    public bool EndOfRecord { get; private set; } = true;

    /// <summary>
    /// True when no further record exists.
    /// </summary>
    public bool EndOfFile => EndOfRecord && Peek() < 0;

    /// <summary>
    /// Reads all fields of the next record into <paramref name="record"/>.
    /// </summary>
    public void ReadRecord(List<string> record)
    {
        record.Clear();
        do
        {
            record.Add(ReadField());
        }
        while (!EndOfRecord);
    }

    /// <summary>
    /// Reads the next field of the current record, or the first field of the next record after the end of a record.
    /// </summary>
    public string ReadField()
    {
        EndOfRecord = false;
        m_field.Clear();

        if (Peek() == m_quote)
        {
            Read();
            for (int c = Read(); c >= 0; c = Read())
            {
                if (c == m_quote)
                {
                    if (Peek() != m_quote)
                    {
                        break;
                    }
                    Read();
                }
                m_field.Append((char)c);
            }
        }

        while (true)
        {
            int c = Read();
            if (c < 0 || c == '\n' || c == '\r')
            {
                if (c == '\r' && Peek() == '\n')
                {
                    Read();
                }
                EndOfRecord = true;
                break;
            }
            if (c == m_delimiter)
            {
                break;
            }
            m_field.Append((char)c);
        }

        return m_field.ToString();
    }

    private int Peek()
    {
        if (m_position == m_length)
        {
            m_position = 0;
            m_length   = m_reader.Read(m_buffer, 0, m_buffer.Length);
            if (m_length <= 0)
            {
                m_length = 0;
                return -1;
            }
        }
        return m_buffer[m_position];
    }

    private int Read()
    {
        int c = Peek();
        if (c >= 0)
        {
            m_position++;
        }
        return c;
    }
}
