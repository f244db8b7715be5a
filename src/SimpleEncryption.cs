/*
 * Scrambles byte arrays in place by adding a repeating ASCII key to each byte, and reverses this
 * by subtracting the same key; AESEncript's Encrypt and Decrypt pass their data straight to these
 * two methods.
 */
using System.Text;
using UnityEngine;

public class SimpleEncoder
{
    public SimpleEncoder()
    {
    }
    static public byte[] Encode(byte[] Message)
    {
        byte[] Key = Encoding.ASCII.GetBytes("YOUR_ENCODER_KEY");
        int index = 0;
        // The key index cycles on its own beside i, so byte i uses key byte i modulo the key
        // length; sums above 255 wrap, so 250 plus 10 stores 4.
        for (int i = 0; i < Message.Length; i++)
        {
            Message[i] = (byte)(Message[i] + Key[index]);
            index++;
            if (index >= Key.Length)
            {
                index = 0;
            }
        }
        return Message;
    }

    static public byte[] Decode(byte[] Message)
    {
        byte[] Key = Encoding.ASCII.GetBytes("YOUR_ENCODER_KEY");
        {
            int index = 0;
            for (int i = 0; i < Message.Length; i++)
            {
                // Subtraction wraps the same way, so 4 minus 10 gives back 250; the caller's array
                // is overwritten and then returned.
                Message[i] = (byte)(Message[i] - Key[index]);
                index++;
                if (index >= Key.Length)
                {
                    index = 0;
                }
            }
        }
        return Message;
    }
    
}

public class AESEncript : MonoBehaviour
{
    public static byte[] g_encript_key = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };

    public static byte[] g_encript_iv = new byte[] { 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00, 0x00 };
    // Use this for initialization
    void Start ()
    {
	
	}

    public static byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
    {
        return SimpleEncoder.Encode(clearData);
    }

    public static byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
    {
        return SimpleEncoder.Decode(cipherData);
    }

    // Update is called once per frame
    void Update ()
    {
	
	}
}
