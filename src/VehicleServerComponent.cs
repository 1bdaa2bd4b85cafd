/*
 * Turns game message events for one vehicle into outgoing network messages. LB_Awake creates a
 * reusable buffer and a VehicleServerMessenger and registers GameMessageEventCallback with the
 * event manager, so it must run before any event can be handled. Each event for the owner's player
 * ID copies the current state of the body, both wheels and both hubs into the buffer and adds any
 * power-up bytes from the event. It then calls SendMessage with the matching message kind and
 * action code. The same buffer object is reused for every message, so fields that are not
 * rewritten keep their previous values.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;



/// <summary>
/// Responsible for packing information
/// Hides the Packing operation from VEHICLE-CAR classes by providing them Packed Data
/// According to the Controls Send Packed information
/// </summary>
public class VehicleServerComponent : FunRaceServerComponent, FR_IGameServerMessageHandler
{
    //Buffer which stores info that to be sent
    private VehicleServerMessageBuffer serverBuffer;

    //Provides Serialize-Deserialize Actions
    private VehicleServerMessenger serverMessenger;


    //Owner GameObject
    private VehiclePlayer owner;

    /// <summary>
    /// Initializes a new instance of the <see cref="VehicleServerComponent"/> class.
    /// </summary>
    /// <param name="owner">Owner.</param>
    public VehicleServerComponent(VehiclePlayer owner)
    {
        // Only the owner is kept here; the buffer and the messenger do not exist until LB_Awake
        // runs.
        this.owner = owner;
    }

    #region FunRaceServerComponent implementations
    /// <summary>
    /// Returns the same buffer object every time; it is not a snapshot.
    /// </summary>
    private VehicleServerMessageBuffer Buffer
    {
        get
        {
            return serverBuffer;
        }
    }

    public override void LB_Awake()
    {
        // Both are created before the callback is registered, because the callback uses them.
        serverBuffer = new VehicleServerMessageBuffer();
        serverMessenger = new VehicleServerMessenger();

        // Each call adds another callback, so calling this twice would handle every event twice.
        FunRaceServerEventManager.Instance.AddGameMessageEventCallback(new GameMessageEventCallback(GameMessageEventCallback));
    }

    public VehiclePlayer GetOwner()
    {
        return owner;
    }
    #endregion

    #region FR_GameMessageEventCallback Implementation
    /// <summary>
    /// Events for other players are ignored, as are event kinds without a branch below.
    /// </summary>
    public void GameMessageEventCallback(FR_GameMessageEvent e)
    {
        // Matches the event's user against this vehicle's player ID, so one component sends only
        // for its own car.
        if (e.UserId == owner.playerID)
        {
            if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_POSITION_INFO)
            {
                prepareTheBufferWithBasics();
                // Position updates use their own action code; every other kind below uses
                // IN_GAME_ACTION.
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.POSITION_INFO, serverBuffer, (int)GameAction.CLIENT_HERE_IS_PLAYER_POSITIONS);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON2_DOWN)
            {
                prepareTheBufferWithBasics();
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.CONTROL_BUTTON2_DOWN, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON2_UP)
            {
                prepareTheBufferWithBasics();
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.CONTROL_BUTTON2_UP, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON3_DOWN)
            {
                prepareTheBufferWithBasics();
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.CONTROL_BUTTON3_DOWN, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON3_UP)
            {
                prepareTheBufferWithBasics();
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.CONTROL_BUTTON3_UP, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.SEND_HIT_MESSAGE)
            {
                // EXTRA_INFO must be a list whose first two items are boxed bytes; any other boxed
                // type makes the byte cast throw InvalidCastException.
                IList powerTypeAndHitPowerUpOwnerId = (IList)e.EXTRA_INFO;
                // Item 0 is the power type and item 1 the ID of the power-up's owner.
                serverBuffer.PowerType = (byte)powerTypeAndHitPowerUpOwnerId[0];
                serverBuffer.EffectingPowerUpOwnerId = (byte)powerTypeAndHitPowerUpOwnerId[1];



                // Fills the remaining fields; it does not touch PowerType or
                // EffectingPowerUpOwnerId, so the values set above stay.
                prepareTheBufferWithBasics();

                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.HIT_MESSAGE, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
            else if (e.EventType == FR_GameMessageEvent.FR_GAME_MESSAGE_EVENT.CONTROL_BUTTON1_UP)
            {
                // Here EXTRA_INFO itself must be a boxed byte holding the power type.
                serverBuffer.PowerType = (byte)e.EXTRA_INFO;
                prepareTheBufferWithBasics();
                serverMessenger.SendMessage(FunRaceServerMessenger<VehicleServerMessageBuffer>.MESSAGE_TYPE.CONTROL_BUTTON1_UP, serverBuffer, (int)GameAction.IN_GAME_ACTION);
            }
        }
    }
    #endregion

    /// <summary>
    /// Prepares the buffer with basics.
    /// </summary>
    private void prepareTheBufferWithBasics()
    {
        // The messenger later casts this to a byte, so only the low 8 bits are sent; an ID of 300
        // goes out as 44.
        serverBuffer.PlayerId = owner.playerID;

        // Only x and y are read: position and velocity are two-component, while rotation and
        // angular velocity are single values.
        serverBuffer.RigidBodyPosX = owner.ObjectRigidbody.position.x;
        serverBuffer.RigidBodyPosY = owner.ObjectRigidbody.position.y;

        serverBuffer.RigidBodyVelocityX = owner.ObjectRigidbody.velocity.x;
        serverBuffer.RigidBodyVelocityY = owner.ObjectRigidbody.velocity.y;
        serverBuffer.RigidBodyRotation = owner.ObjectRigidbody.rotation;
        serverBuffer.RigidBodyAngularVelocity = owner.ObjectRigidbody.angularVelocity;

        // Wheels contribute position and angular velocity only.
        serverBuffer.FrontWheelRigidBodyPosX = owner.frontWheelRigidbody.position.x;
        serverBuffer.FrontWheelRigidBodyPosY = owner.frontWheelRigidbody.position.y;
        serverBuffer.FrontWheelRigidBodyAngularVelocity = owner.frontWheelRigidbody.angularVelocity;

        serverBuffer.RearWheelRigidBodyPosX = owner.rearWheelRigidbody.position.x;
        serverBuffer.RearWheelRigidBodyPosY = owner.rearWheelRigidbody.position.y;
        serverBuffer.RearWheelRigidBodyAngularVelocity = owner.rearWheelRigidbody.angularVelocity;

        // Each hub contributes position, velocity, angular velocity and rotation.
        serverBuffer.Hub0RigidBodyPosX = owner.rigid0.position.x;
        serverBuffer.Hub0RigidBodyPosY = owner.rigid0.position.y;
        serverBuffer.Hub0RigidBodyVelocityX = owner.rigid0.velocity.x;
        serverBuffer.Hub0RigidBodyVelocityY = owner.rigid0.velocity.y;
        serverBuffer.Hub0RigidBodyAngularVelocity = owner.rigid0.angularVelocity;
        serverBuffer.Hub0RigidBodyRotation = owner.rigid0.rotation;

        serverBuffer.Hub1RigidBodyPosX = owner.rigid1.position.x;
        serverBuffer.Hub1RigidBodyPosY = owner.rigid1.position.y;
        serverBuffer.Hub1RigidBodyVelocityX = owner.rigid1.velocity.x;
        serverBuffer.Hub1RigidBodyVelocityY = owner.rigid1.velocity.y;
        serverBuffer.Hub1RigidBodyAngularVelocity = owner.rigid1.angularVelocity;
        serverBuffer.Hub1RigidBodyRotation = owner.rigid1.rotation;


    }



}
