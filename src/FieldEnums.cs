using System;

namespace ZALVETIA.Rescue.Map
{
    /// <summary>
    /// The explicit values are grouped in tens by kind. Keep existing numbers when adding members,
    /// since the type is serializable and stored data may refer to a value.
    /// </summary>
    [Serializable]
    public enum FieldObjectType
    {
        ObjectBox = 10,
        /// <summary>
        /// rectangle, can't be penetrated, can't be over another object.
        /// </summary>
        SpecialZone = 20,
        /// <summary>
        /// trap: or speed tube, movers will jump over it, if robot is moving quickly 
        /// from one block to another, there will be 2 second freeze penality.
        /// </summary>
        Trap = 30,
        /// <summary>
        /// swamp land: robot will get into it and couldn't get out. speed for penetrating this 
        /// land will be decreased down to 1 block per second.
        /// </summary>
        SwampLand = 31,
        /// <summary>
        ///  Road: lay the road field, when robot runs on road block lead to any road block/special zone/objectbox,
        /// robot will check if one of the robots is on its way. if so, robot will place to special zone to be parked.
        /// if not, robot will directly head to it.
        /// </summary>
        Road = 40,
        /// <summary>
        /// Obstacle: it will be like the SpecialZone
        /// </summary>
        Obstacle = 50,
        /// <summary>
        /// 3D environment entity defined by 3d models
        /// </summary>
        Env_Entity = 51,
        /// <summary>
        /// 2DObject: RED 4cm*4cm block
        /// </summary>
        Object_Red = 60,
        /// <summary>
        /// Object_Red through Object_Black6 fill the 60 to 66 block.
        /// </summary>
        Object_Green = 61,
        Object_Black = 62,
        Object_Super = 63,
        Object_Red6 = 64,
        Object_Green6 = 65,
        Object_Black6 = 66,
        
        /// <summary>
        /// reset robot's current commands (2 robots), and by turns abort running against block, 
        /// race bump, jump over trap, collision rollover, object capturing and collision cause process to stop. 
        /// </summary>
        ResetPoint = 70,
        /// <summary>
        /// Blue Robot: set as a entrance for blue robot(called 'A' robot)
        /// </summary>
        Robot_BlueA = 80,
        /// <summary>
        /// Red Robot: set as a entrance for red robot(called 'B' robot)
        /// </summary>
        Robot_RedA = 82,
        /// <summary>
        /// TeleportEntrance for red robot workspace
        /// </summary>
        Teleport_Red1= 90,
        /// <summary>
        /// Red teleports take 90 to 92 and blue teleports take 93 to 95.
        /// </summary>
        Teleport_Red2 = 91,
        Teleport_Red3 = 92,
        Teleport_Blue1 = 93,
        Teleport_Blue2 = 94,
        Teleport_Blue3 = 95,
        Wall = 100,
        /// <summary>
        /// Set at 1001, outside every group, so it cannot collide with a real kind.
        /// </summary>
        None = 1001
    }

    [Serializable]
    public enum FourDirection
    { 
        /// <summary>
        /// Values count quarter turns, so degrees = value * 90. For example, Degree180 = 2 gives
        /// 180.
        /// </summary>
        Degree0 = 0,
        Degree90 = 1,
        Degree180 = 2,
        /// <summary>
        /// As a signed angle, three quarter turns is -90.
        /// </summary>
        Degree270 = 3// -90
    }

    [Serializable]
    public enum FieldType
    {
        World1 = 0,
        World2 = 1,
    }

    public enum FieldEdtion
    {
        Version14 = 0,
        Version15= 1,
        Version16 = 2
    }
}
