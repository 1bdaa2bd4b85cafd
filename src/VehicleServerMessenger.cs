/*
 * Packs a vehicle's state into fixed-length byte packets for the sockets. PushInformationBuffer
 * keeps the buffer and action code that the Send overrides then read, so it must run before them;
 * SendMessage does that. Control and hit packets start with a kind byte, a wrapping sequence byte
 * and the player ID byte, then any power-up bytes, then 24 floats (96 bytes) from
 * PrepareDetailedCarInfo. These packets go over both UDP and TCP. Position packets are 33 bytes,
 * carry no kind or sequence byte, and go over UDP only.
 */
using System;

/// <summary>
/// Vehicle server messenger.
/// </summary>
public sealed class VehicleServerMessenger : FunRaceServerMessenger<VehicleServerMessageBuffer>
{

    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleServerMessenger"/> class.
    /// </summary>
    public VehicleServerMessenger() : base()
    {
    }

    /// <summary>
    /// Pushs the information buffer.
    /// </summary>
    /// <param name="buffer">Buffer.</param>
    public override void PushInformationBuffer(VehicleServerMessageBuffer buffer, int actionNumber)
    {
        // Keeps a reference, not a copy, so later changes to the buffer show up in the next send.
        infoBuffer = buffer;
        // Used as the socket action code for every packet built until the next push.
        inGameActionNumber = actionNumber;
    }

    #region Send Message Calls
    /// <summary>
    /// Sends the control2 button down.
    /// </summary>
    public override void SendControl2ButtonDown()
    {   
        // 99 bytes: 3 header bytes plus 24 floats of 4 bytes each.
        byte[] dataToSendByte = new byte[99];
        // The first byte tells the kinds apart: 1 here, then 11, 2, 22, 3 and 6 in the other
        // control and hit messages.
        PushByte(1, dataToSendByte, 0);
        ControlSequence++;
        // Wraps within a byte: 255 increments to 256, and 256 % 256 gives 0.
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        // The player ID is cast to a byte, so only its low 8 bits are sent.
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        // The floats start right after the three header bytes and fill offsets 3 to 98.
        PrepareDetailedCarInfo(dataToSendByte, 3);
        // The same bytes go out on UDP and again on TCP.
        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }


    /// <summary>
    /// Sends the control2 button up.
    /// </summary>
    public override void SendControl2ButtonUp()
    {
        // Same 99-byte layout as button 2 down, with kind byte 11.
        byte[] dataToSendByte = new byte[99];
        PushByte(11, dataToSendByte, 0);
        ControlSequence++;
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        PrepareDetailedCarInfo(dataToSendByte, 3);
        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }

    /// <summary>
    /// Sends the control3 button down.
    /// </summary>
    public override void SendControl3ButtonDown()
    {
        // Same 99-byte layout, with kind byte 2.
        byte[] dataToSendByte = new byte[99];
        PushByte(2, dataToSendByte, 0);
        ControlSequence++;
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        PrepareDetailedCarInfo(dataToSendByte, 3);
        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }

    /// <summary>
    /// Sends the control3 button up.
    /// </summary>
    public override void SendControl3ButtonUp()
    {
        // Same 99-byte layout, with kind byte 22.
        byte[] dataToSendByte = new byte[99];
        PushByte(22, dataToSendByte, 0);
        ControlSequence++;
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        PrepareDetailedCarInfo(dataToSendByte, 3);
        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }



    /// <summary>
    /// Sends the control1 button up.
    /// </summary>
    public override void SendControl1ButtonUp()
    {
        // 100 bytes: the power type takes byte 3, which moves the 96 float bytes to offsets 4 to
        // 99.
        byte[] dataToSendByte = new byte[100];
        PushByte(3, dataToSendByte, 0);
        ControlSequence++;
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        // PowerType is whatever the buffer holds, as set by the caller before SendMessage.
        PushByte(infoBuffer.PowerType, dataToSendByte, 3);
        PrepareDetailedCarInfo(dataToSendByte, 4);

        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }

    public override void SendHitMessage()
    {
        // 101 bytes: power type at byte 3 and the power-up owner's ID at byte 4 push the floats to
        // offsets 5 to 100.
        byte[] dataToSendByte = new byte[101];
        PushByte(6, dataToSendByte, 0);
        ControlSequence++;
        // Hit messages advance the same sequence counter as the control messages.
        ControlSequence = ControlSequence % 256;
        PushByte((byte)ControlSequence, dataToSendByte, 1);
        PushByte((byte)infoBuffer.PlayerId, dataToSendByte, 2);
        PushByte(infoBuffer.PowerType, dataToSendByte, 3);
        PushByte(infoBuffer.EffectingPowerUpOwnerId, dataToSendByte, 4);

        PrepareDetailedCarInfo(dataToSendByte, 5);

        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
        Singleton<SocketTCP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }

    public override void SendPositionInfo()
    {
        // 33 bytes: 1 player ID byte plus 8 floats of 4 bytes each.
        byte[] dataToSendByte = new byte[33];
        uint indexNum = 0;

        // Offsets come from indexNum: the ID is at 0 and the floats at 1, 5, 9, and so on up to
        // 29, which leaves indexNum at 33.
        PushByteWithIncremental((byte)infoBuffer.PlayerId, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyPosX, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyPosY, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyVelocityX, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyVelocityY, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyRotation, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RigidBodyAngularVelocity, dataToSendByte, ref indexNum);
        // Wheel spins are sent here without wheel positions.
        PushFloatWithIncremental(infoBuffer.FrontWheelRigidBodyAngularVelocity, dataToSendByte, ref indexNum);
        PushFloatWithIncremental(infoBuffer.RearWheelRigidBodyAngularVelocity, dataToSendByte, ref indexNum);


        // Sent over UDP only; the control and hit packets also go over TCP.
        Singleton<SocketUDP>.Instance.SendByte(inGameActionNumber, dataToSendByte);
    }
    #endregion


    /// <summary>
    /// Writes 24 floats (96 bytes) from indexStartNum onward. The order is fixed and differs from
    /// the buffer's field order: wheel spins come after both wheel positions, hub rotations follow
    /// each hub's position, and hub velocities come last.
    /// </summary>
    private void PrepareDetailedCarInfo(byte[] data, uint indexStartNum = 0)
    {
        // A local copy of the start index, so the caller's offset is not changed.
        uint tmpIndexNumber = indexStartNum;
        PushFloatWithIncremental(infoBuffer.RigidBodyPosX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RigidBodyPosY, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RigidBodyVelocityX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RigidBodyVelocityY, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RigidBodyRotation, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RigidBodyAngularVelocity, data, ref tmpIndexNumber);


        PushFloatWithIncremental(infoBuffer.FrontWheelRigidBodyPosX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.FrontWheelRigidBodyPosY, data, ref tmpIndexNumber);


        PushFloatWithIncremental(infoBuffer.RearWheelRigidBodyPosX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.RearWheelRigidBodyPosY, data, ref tmpIndexNumber);


        // Both wheel spins follow the four wheel position floats.
        PushFloatWithIncremental(infoBuffer.FrontWheelRigidBodyAngularVelocity, data, ref tmpIndexNumber);

        PushFloatWithIncremental(infoBuffer.RearWheelRigidBodyAngularVelocity, data, ref tmpIndexNumber);

        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyPosX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyPosY, data, ref tmpIndexNumber);

        // Each hub's rotation directly follows its position.
        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyRotation, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyPosX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyPosY, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyRotation, data, ref tmpIndexNumber);

        // The hub velocities and spins come last, hub 0 before hub 1, ending at indexStartNum +
        // 96.
        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyVelocityX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyVelocityY, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub0RigidBodyAngularVelocity, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyVelocityX, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyVelocityY, data, ref tmpIndexNumber);
        PushFloatWithIncremental(infoBuffer.Hub1RigidBodyAngularVelocity, data, ref tmpIndexNumber);
    }

}
