/*
 * Turns a player-state buffer into outgoing network messages. A caller invokes SendMessage, which
 * first hands the buffer and action code to the subclass's PushInformationBuffer and then switches
 * on the message kind to one virtual Send hook. The hooks here are empty, so a kind produces
 * output only if a subclass overrides its hook. The protected helpers write single bytes and
 * four-byte floats into a caller-supplied array, optionally advancing a shared write index, and
 * subclasses use them to build fixed-layout packets. Between calls the class keeps the stored
 * buffer, the action code and the ControlSequence counter.
 */
using System;
using UnityEngine;

/// <summary>
/// BufferType must be VehicleServerMessageBuffer or a subclass of it, so every hook can read the
/// vehicle fields of infoBuffer.
/// </summary>
public abstract class FunRaceServerMessenger<BufferType> where BufferType : VehicleServerMessageBuffer
{
    public enum MESSAGE_TYPE
    {
        CONTROL_BUTTON1_DOWN = 0,   //PowerUp Button
        CONTROL_BUTTON1_UP,  
        CONTROL_BUTTON2_DOWN,       //right Button
        CONTROL_BUTTON2_UP,
        CONTROL_BUTTON3_DOWN,       //left Button
        CONTROL_BUTTON3_UP,
        POSITION_INFO,              //only position
        HIT_MESSAGE                 //hit message
    }

    /// <summary>
    /// Byte count of one float from BitConverter.GetBytes; WriteFloat copies exactly this many
    /// bytes and WriteFloatIncreaseIndex advances the index by it.
    /// </summary>
    protected const byte FLOAT_BYTE_ARRAY_LENGTH = 4;
    protected const byte INT32_BYTE_ARRAY_LENGTH = 4;

    /// <summary>
    /// Action code passed to the sockets with each packet; it stays zero until
    /// PushInformationBuffer sets it.
    /// </summary>
    protected int inGameActionNumber = 0;
    /// <summary>
    /// One counter serves every message kind of this messenger instance, so packets of different
    /// kinds share a single numbering.
    /// </summary>
    protected int ControlSequence;

    /// <summary>
    /// Latest buffer handed in; the Send hooks read it, so it must be set before any hook runs.
    /// </summary>
    protected BufferType infoBuffer;

    protected FunRaceServerMessenger()
    {

    }

    public void SendMessage(MESSAGE_TYPE messageType, BufferType buffer, int actionType)
    {
        // Pushing comes first because the hook that follows reads infoBuffer and
        // inGameActionNumber, which would otherwise still hold the previous call's values.
        PushInformationBuffer(buffer, actionType);

        // Exactly one hook runs per call; a value outside the enum matches no case and sends
        // nothing.
        switch (messageType)
        {
            case MESSAGE_TYPE.CONTROL_BUTTON1_DOWN:
                SendControl1ButtonDown();
                break;

            case MESSAGE_TYPE.CONTROL_BUTTON1_UP:
                SendControl1ButtonUp();
                break;

            case MESSAGE_TYPE.CONTROL_BUTTON2_DOWN:
                SendControl2ButtonDown();
                break;

            case MESSAGE_TYPE.CONTROL_BUTTON2_UP:
                SendControl2ButtonUp();
                break;

            case MESSAGE_TYPE.CONTROL_BUTTON3_DOWN:
                SendControl3ButtonDown();
                break;

            case MESSAGE_TYPE.CONTROL_BUTTON3_UP:
                SendControl3ButtonUp();
                break;

            case MESSAGE_TYPE.HIT_MESSAGE:
                SendHitMessage();
                break;

            case MESSAGE_TYPE.POSITION_INFO:
                SendPositionInfo();
                break;
        }
    }

    /// <summary>
    /// Subclasses store the buffer and the action code here; SendMessage calls it before every
    /// hook.
    /// </summary>
    public abstract void PushInformationBuffer(BufferType buffer, int actionNumber);


    #region Send Message Calls
    /// <summary>
    /// Default hook bodies are empty, so a kind stays silent unless a subclass overrides it.
    /// </summary>
    public virtual void SendControl1ButtonDown()
    {
    }

    public virtual void SendControl1ButtonUp()
    {
    }

    public virtual void SendControl2ButtonDown()
    {
    }

    public virtual void SendControl2ButtonUp()
    {
    }

    public virtual void SendControl3ButtonDown()
    {
    }

    public virtual void SendControl3ButtonUp()
    {
    }

    public virtual void SendPositionInfo()
    {

    }
    public virtual void SendHitMessage()
    {

    }
    #endregion

    #region Helper Methods
    /// <summary>
    /// Writes one byte at index, then advances index by one so the next push lands right after it.
    /// </summary>
    protected void PushByteWithIncremental(byte source, byte[] destination, ref uint index)
    {
        PushByte(source, destination, index);
        index++;
    }

    protected void PushByte(byte source, byte[] destination, uint index)
    {
        // An index past the end of destination throws IndexOutOfRangeException.
        destination[index] = source;
    }

    protected void PushFloatWithIncremental(float source, byte[] destination, ref uint index)
    {
        // BitConverter.GetBytes gives the four bytes in the platform's byte order, as reported by
        // BitConverter.IsLittleEndian.
        byte[] byteFloat = BitConverter.GetBytes(source);
        WriteFloatIncreaseIndex(byteFloat, destination, ref index);
    }

    /// <summary>
    /// Same encoding as PushFloatWithIncremental, but index is left where it was, so the caller has
    /// to move it on.
    /// </summary>
    protected void PushFloat(float source, byte[] destination, ref uint index)
    {
        byte[] byteFloat = BitConverter.GetBytes(source);
        WriteFloat(byteFloat, destination, index);
    }

    /// <summary>
    /// Writes the float.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="destination">Destination.</param>
    /// <param name="index">Index.</param>
    protected void WriteFloat(byte[] source, byte[] destination, uint index)
    {
        // Copies the four bytes into destination[index] through destination[index + 3]; a
        // destination too short for that throws IndexOutOfRangeException.
        for (byte i = 0; i < FLOAT_BYTE_ARRAY_LENGTH; i++)
        {
            destination[i + index] = source[i];
        }
    }

    /// <summary>
    /// Writes the float increase index.
    /// </summary>
    /// <param name="source">Source.</param>
    /// <param name="destination">Destination.</param>
    /// <param name="index">Index.</param>
    protected void WriteFloatIncreaseIndex(byte[] source, byte[] destination, ref uint index)
    {
        // Example: index 3 on entry fills bytes 3 to 6 and leaves index at 7.
        WriteFloat(source, destination, index);
        //increase index
        index += FLOAT_BYTE_ARRAY_LENGTH;
    }
    #endregion
}
