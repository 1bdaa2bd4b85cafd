/*
 * Decodes binary TCP packets from the game server for three modes, run, rope and car, into message
 * objects and hands them to FunRaceGameController on Unity's main thread. Byte 0 is the message
 * type; each public parser first rejects a buffer shorter than that type's minimum from its
 * private length table, then reads fields at fixed offsets through BitConverter, which uses the
 * machine's byte order. Run and rope give GameServerMessage with position and velocity, car gives
 * VehicleGameServerMessage with body, wheel and hub state. Any buffer that passes the length check
 * is dispatched, including a type with no branch, which carries only playerID.
 */
using System;

public class FunRaceSocketParser
{
    /// <summary>
    /// Minimum byte count per run type, equal to the end of the last field read: 0x01 reads four
    /// floats at 4 to 19, so 20; 0x04 reads an int at 21 to 24, so 25; 0x07 reads a long at 2 to 9,
    /// so 10. Any other type, 0x0A included, needs 3 because data[2] is always read.
    /// </summary>
    private static int GetRunMessageLength(byte type)
    {
        switch (type)
        {
            case 0x01: case 0x03: return 20;
            case 0x02: return 19;
            case 0x04: return 25;
            case 0x05: return 24;
            case 0x06: return 21;
            case 0x07: return 10;
            default: return 3;
        }
    }

    /// <summary>
    /// Same rule for rope: 0x01, 0x02 and 0x08 start their floats at offset 3, so four floats end
    /// at byte 18 and need 19 bytes, one less than 0x03, whose floats start after a powerup byte.
    /// </summary>
    private static int GetRopeMessageLength(byte type)
    {
        switch (type)
        {
            case 0x01: case 0x02: case 0x08: return 19;
            case 0x03: return 20;
            case 0x04: return 25;
            case 0x05: return 24;
            case 0x06: return 21;
            case 0x07: return 10;
            default: return 3;
        }
    }

    /// <summary>
    /// Car state packets carry 24 floats: starting at offset 3 they need 3 + 24 × 4 = 99 bytes,
    /// 0x03 starts at 4 and needs 100, and 0x06 starts at 5 and needs 101.
    /// </summary>
    private static int GetCarMessageLength(byte type)
    {
        switch (type)
        {
            case 0x01: case 0x02: case 0x0B: case 0x16: return 99;
            case 0x03: return 100;
            case 0x06: return 101;
            case 0x07: return 10;
            default: return 3;
        }
    }

    public void ParseTCPRunMessage(byte[] data)
    {
        // The Length < 1 test guards the data[0] read that picks the minimum; a buffer too short
        // for its type is dropped with nothing dispatched.
        if (data == null || data.Length < 1 || data.Length < GetRunMessageLength(data[0]))
        {
            return;
        }

        GameServerMessage message = new GameServerMessage();
        // Byte 2 is the player ID in most packets; the 0x07 and 0x0A branches overwrite it from
        // byte 1.
        message.playerID = data[2];

        if (data[0] == 0x01)
        {
            // Byte 3 selects the movement action: 1, 2 and 3 give button 3, double jump and triple
            // jump, 0 gives climbing, and any other value leaves type at its default while the
            // positions are still read.
            byte temp = data[3];

            if(temp == 1)
            {
                message.type = GameServerMessageType.ControlButton3Down;
            }
            else if(temp == 2)
            {
                message.type = GameServerMessageType.DoubleJump;
            }
            else if(temp == 3)
            {
                message.type = GameServerMessageType.TripleJump;
            }
            else if(temp == 0)
            {
                message.type = GameServerMessageType.Climbing;
            }

            message.actionSequenceNo = data[1];

            // Four-byte floats at offsets 4, 8, 12 and 16 end at byte 19, which is why the length
            // table asks 20 bytes for this type.
            message.posX = BitConverter.ToSingle(data, 4);
            message.posY = BitConverter.ToSingle(data, 8);
            message.velX = BitConverter.ToSingle(data, 12);
            message.velY = BitConverter.ToSingle(data, 16);
        }
        else if (data[0] == 0x02)
        {
            message.type = GameServerMessageType.ControlButton2Down;
            message.actionSequenceNo = data[1];
            // With no action byte the floats start one byte earlier, at offset 3.
            message.posX = BitConverter.ToSingle(data, 3);
            message.posY = BitConverter.ToSingle(data, 7);
            message.velX = BitConverter.ToSingle(data, 11);
            message.velY = BitConverter.ToSingle(data, 15);
        }
        else if(data[0] == 0x03)
        {
            message.type = GameServerMessageType.ControlButton1Down;
            // Byte 3 is the powerup type, which pushes the floats to offset 4.
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 4);
            message.posY = BitConverter.ToSingle(data, 8);
            message.velX = BitConverter.ToSingle(data, 12);
            message.velY = BitConverter.ToSingle(data, 16);
        }
        else if(data[0] == 0x04)
        {
            message.type = GameServerMessageType.HitPowerUp;
            // Bytes 3 to 17 are not read for this type; powerup type, enum type and hit owner sit
            // at bytes 18, 19 and 20, the powerup ID is a four-byte int at 21, and no sequence
            // number or kinematics are set.
            message.powerupType = data[18];
            message.powerupEnumType = data[19];
            message.hitOwner = data[20];
            message.powerupID = BitConverter.ToInt32(data, 21);
        }
        else if(data[0] == 0x05)
        {
            message.type = GameServerMessageType.ControlButton1Down;
            // Reported as ControlButton1Down like 0x03, but with the powerup type and enum type at
            // bytes 18 and 19, a four-byte powerup ID at 20 and kinematics from offset 4.
            message.powerupType = data[18];
            message.powerupEnumType = data[19];
            message.powerupID = BitConverter.ToInt32(data, 20);
            message.posX = BitConverter.ToSingle(data, 4);
            message.posY = BitConverter.ToSingle(data, 8);
            message.velX = BitConverter.ToSingle(data, 12);
            message.velY = BitConverter.ToSingle(data, 16);
        }
        else if(data[0] == 0x06)
        {
            message.type = GameServerMessageType.HitPowerUp;
            // Bytes 3 and 4 hold the powerup type and hit owner, so the floats start at offset 5
            // and end at byte 20.
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.hitOwner = data[4];
            message.posX = BitConverter.ToSingle(data, 5);
            message.posY = BitConverter.ToSingle(data, 9);
            message.velX = BitConverter.ToSingle(data, 13);
            message.velY = BitConverter.ToSingle(data, 17);
        }
        else if(data[0] == 0x07)
        {
            message.type = GameServerMessageType.PlayerFinish;
            // Finish packets put the player ID in byte 1, replacing the byte-2 value, and an
            // eight-byte finish time at offsets 2 to 9.
            message.playerID = data[1];
            message.finishTime = BitConverter.ToInt64(data, 2);
        }
        else if(data[0] == 0x0A)
        {
            message.type = GameServerMessageType.PowerUpToTake;
            // Byte 1 is the player and byte 2 the powerup box; this type has no entry in the
            // length table, so the 3-byte default is its minimum.
            message.powerupBoxID = data[2];
            message.playerID = data[1];
        }
        // SendServerMessage runs later on the main thread from the dispatcher queue, not inside
        // this call; a new message is built per packet, so each queued closure holds its own
        // instance.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            FunRaceGameController.Instance.SendServerMessage(message);
        });
    }

    public void ParseTCPRopeMessage(byte[] data)
    {
        if (data == null || data.Length < 1 || data.Length < GetRopeMessageLength(data[0]))
        {
            return;
        }

        GameServerMessage message = new GameServerMessage();
        // Same header and guards as the run parser; 0x01 and 0x02 are button 3 down and up and
        // 0x08 is button 2 down, all with floats from offset 3.
        message.playerID = data[2];

        if (data[0] == 0x01)
        {
            message.type = GameServerMessageType.ControlButton3Down;
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 3);
            message.posY = BitConverter.ToSingle(data, 7);
            message.velX = BitConverter.ToSingle(data, 11);
            message.velY = BitConverter.ToSingle(data, 15);
        }
        else if(data[0] == 0x02)
        {
            message.type = GameServerMessageType.ControlButton3Up;
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 3);
            message.posY = BitConverter.ToSingle(data, 7);
            message.velX = BitConverter.ToSingle(data, 11);
            message.velY = BitConverter.ToSingle(data, 15);
        }
        else if(data[0] == 0x07)
        {
            message.type = GameServerMessageType.PlayerFinish;
            message.playerID = data[1];
            message.finishTime = BitConverter.ToInt64(data, 2);
        }
        else if(data[0] == 0x03)
        {
            message.type = GameServerMessageType.ControlButton1Down;
            // The powerup type byte at 3 shifts the floats to offset 4.
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 4);
            message.posY = BitConverter.ToSingle(data, 8);
            message.velX = BitConverter.ToSingle(data, 12);
            message.velY = BitConverter.ToSingle(data, 16);
        }
        else if (data[0] == 0x05)
        {
            message.type = GameServerMessageType.ControlButton1Down;
            // Unlike the run 0x05 packet, only the powerup fields are read here, so position and
            // velocity keep their default of zero.
            message.powerupType = data[18];
            message.powerupEnumType = data[19];
            message.powerupID = BitConverter.ToInt32(data, 20);
        }
        else if (data[0] == 0x04)
        {
            message.type = GameServerMessageType.HitPowerUp;
            // Same layout as run 0x04: powerup fields at bytes 18 to 24, nothing read from 3 to
            // 17.
            message.powerupType = data[18];
            message.powerupEnumType = data[19];
            message.hitOwner = data[20];
            message.powerupID = BitConverter.ToInt32(data, 21);
        }
        else if (data[0] == 0x06)
        {
            message.type = GameServerMessageType.HitPowerUp;
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.hitOwner = data[4];
            message.posX = BitConverter.ToSingle(data, 5);
            message.posY = BitConverter.ToSingle(data, 9);
            message.velX = BitConverter.ToSingle(data, 13);
            message.velY = BitConverter.ToSingle(data, 17);
        }
        else if(data[0] == 0x08)
        {
            message.type = GameServerMessageType.ControlButton2Down;
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 3);
            message.posY = BitConverter.ToSingle(data, 7);
            message.velX = BitConverter.ToSingle(data, 11);
            message.velY = BitConverter.ToSingle(data, 15);
        }
        else if(data[0] == 0x0A)
        {
            message.type = GameServerMessageType.PowerUpToTake;
            message.powerupBoxID = data[2];
            message.playerID = data[1];
        }
        // Queued for the main thread in the same way as the run parser.
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            FunRaceGameController.Instance.SendServerMessage(message);
        });
    }

    public void ParseTCPCarMessage(byte[] data)
    {
        if (data == null || data.Length < 1 || data.Length < GetCarMessageLength(data[0]))
        {
            return;
        }

        VehicleGameServerMessage message = new VehicleGameServerMessage();
        // The four button branches below set only type, sequence number and pressed state; their
        // shared state block is read after the branch chain.
        message.playerID = data[2];

        if (data[0] == 0x01)
        {
            // 0x01 and 0x0B are the down and up forms of button 2, 0x02 and 0x16 those of button
            // 3.
            message.type = GameServerMessageType.ControlButton2Down;
            message.actionSequenceNo = data[1];
            message.buttonDown = true;
        }
        else if(data[0] == 0x02)
        {
            message.type = GameServerMessageType.ControlButton3Down;
            message.actionSequenceNo = data[1];
            message.buttonDown = true;
        }
        else if (data[0] == 0x0B)
        {
            message.type = GameServerMessageType.ControlButton2Up;
            message.actionSequenceNo = data[1];
            message.buttonDown = false;
        }
        else if (data[0] == 0x16)
        {
            message.type = GameServerMessageType.ControlButton3Up;
            message.actionSequenceNo = data[1];
            message.buttonDown = false;
        }
        else if(data[0] == 0x07)
        {
            message.type = GameServerMessageType.PlayerFinish;
            message.playerID = data[1];
            message.finishTime = BitConverter.ToInt64(data, 2);
        }
        else if(data[0] == 0x03)
        {
            message.type = GameServerMessageType.ControlButton1Down;
            // Byte 3 holds the powerup type, so the same 24 floats as the button block start at
            // offset 4, each field one byte later: rotation is at 20 here against 19 there.
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.posX = BitConverter.ToSingle(data, 4);
            message.posY = BitConverter.ToSingle(data, 8);
            message.velX = BitConverter.ToSingle(data, 12);
            message.velY = BitConverter.ToSingle(data, 16);
            message.rotation = BitConverter.ToSingle(data, 20);
            message.angularVelocity = BitConverter.ToSingle(data, 24);
            message.posXFront = BitConverter.ToSingle(data, 28);
            message.posYFront = BitConverter.ToSingle(data, 32);
            message.posXRear = BitConverter.ToSingle(data, 36);
            message.posYRear = BitConverter.ToSingle(data, 40);
            message.angularVelocityFront = BitConverter.ToSingle(data, 44);
            message.angularVelocityRear = BitConverter.ToSingle(data, 48);
            message.hubX0 = BitConverter.ToSingle(data, 52);
            message.hubY0 = BitConverter.ToSingle(data, 56);
            message.hub0Rotation = BitConverter.ToSingle(data, 60);
            message.hubX1 = BitConverter.ToSingle(data, 64);
            message.hubY1 = BitConverter.ToSingle(data, 68);
            message.hub1Rotation = BitConverter.ToSingle(data, 72);
            message.hub0VelX = BitConverter.ToSingle(data, 76);
            message.hub0VelY = BitConverter.ToSingle(data, 80);
            message.hub0AngularVel = BitConverter.ToSingle(data, 84);
            message.hub1VelX = BitConverter.ToSingle(data, 88);
            message.hub1VelY = BitConverter.ToSingle(data, 92);
            message.hub1AngularVel = BitConverter.ToSingle(data, 96);
        }
        else if(data[0] == 0x06)
        {
            message.type = GameServerMessageType.HitPowerUp;
            // Powerup type and hit owner at bytes 3 and 4 shift the state block to offset 5, so it
            // ends at byte 100.
            message.powerupType = data[3];
            message.actionSequenceNo = data[1];
            message.hitOwner = data[4];
            message.posX = BitConverter.ToSingle(data, 5);
            message.posY = BitConverter.ToSingle(data, 9);
            message.velX = BitConverter.ToSingle(data, 13);
            message.velY = BitConverter.ToSingle(data, 17);
            message.rotation = BitConverter.ToSingle(data, 21);
            message.angularVelocity = BitConverter.ToSingle(data, 25);
            message.posXFront = BitConverter.ToSingle(data, 29);
            message.posYFront = BitConverter.ToSingle(data, 33);
            message.posXRear = BitConverter.ToSingle(data, 37);
            message.posYRear = BitConverter.ToSingle(data, 41);
            message.angularVelocityFront = BitConverter.ToSingle(data, 45);
            message.angularVelocityRear = BitConverter.ToSingle(data, 49);
            message.hubX0 = BitConverter.ToSingle(data, 53);
            message.hubY0 = BitConverter.ToSingle(data, 57);
            message.hub0Rotation = BitConverter.ToSingle(data, 61);
            message.hubX1 = BitConverter.ToSingle(data, 65);
            message.hubY1 = BitConverter.ToSingle(data, 69);
            message.hub1Rotation = BitConverter.ToSingle(data, 73);
            message.hub0VelX = BitConverter.ToSingle(data, 77);
            message.hub0VelY = BitConverter.ToSingle(data, 81);
            message.hub0AngularVel = BitConverter.ToSingle(data, 85);
            message.hub1VelX = BitConverter.ToSingle(data, 89);
            message.hub1VelY = BitConverter.ToSingle(data, 93);
            message.hub1AngularVel = BitConverter.ToSingle(data, 97);
        }
        else if(data[0] == 0x0A)
        {
            message.type = GameServerMessageType.PowerUpToTake;
            message.powerupBoxID = data[2];
            message.playerID = data[1];
        }

        // Shared state for all four button packets: body pose and velocity, rotation and angular
        // velocity, front and rear wheel positions and spins, then each hub's position, rotation,
        // velocity and angular velocity, at four-byte steps from offset 3; the field order is the
        // same as in the 0x03 and 0x06 blocks, only the start offset differs.
        if(data[0] == 0x01 || data[0] == 0x0B || data[0] == 0x02 || data[0] == 0x16)
        {
            message.posX = BitConverter.ToSingle(data, 3);
            message.posY = BitConverter.ToSingle(data, 7);
            message.velX = BitConverter.ToSingle(data, 11);
            message.velY = BitConverter.ToSingle(data, 15);
            message.rotation = BitConverter.ToSingle(data, 19);
            message.angularVelocity = BitConverter.ToSingle(data, 23);
            message.posXFront = BitConverter.ToSingle(data, 27);
            message.posYFront = BitConverter.ToSingle(data, 31);
            message.posXRear = BitConverter.ToSingle(data, 35);
            message.posYRear = BitConverter.ToSingle(data, 39);
            message.angularVelocityFront = BitConverter.ToSingle(data, 43);
            message.angularVelocityRear = BitConverter.ToSingle(data, 47);
            message.hubX0 = BitConverter.ToSingle(data, 51);
            message.hubY0 = BitConverter.ToSingle(data, 55);
            message.hub0Rotation = BitConverter.ToSingle(data, 59);
            message.hubX1 = BitConverter.ToSingle(data, 63);
            message.hubY1 = BitConverter.ToSingle(data, 67);
            message.hub1Rotation = BitConverter.ToSingle(data, 71);
            message.hub0VelX = BitConverter.ToSingle(data, 75);
            message.hub0VelY = BitConverter.ToSingle(data, 79);
            message.hub0AngularVel = BitConverter.ToSingle(data, 83);
            message.hub1VelX = BitConverter.ToSingle(data, 87);
            message.hub1VelY = BitConverter.ToSingle(data, 91);
            message.hub1AngularVel = BitConverter.ToSingle(data, 95);
        }
        UnityMainThreadDispatcher.Instance().Enqueue(() =>
        {
            FunRaceGameController.Instance.SendServerMessage(message);
        });
    }
}
