// Stand-in for the suite's user objects (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using Torrimex.Obdatra.Geo;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>An object the user placed on the chart.</summary>
    public class UserObject
    {
        public UserObject(GlobePoint position, string name, UserObjectFlag flags, UserObjectFlags displayFlags)
        {
            ID = Guid.NewGuid();
            Position = position;
            Name = name;
            Flags = flags;
            DisplayFlags = displayFlags;
        }

        public Guid ID { get; }

        public GlobePoint Position { get; }

        public string Name { get; }

        /// <summary>What kind of object it is (for example a man overboard mark).</summary>
        public UserObjectFlag Flags { get; }

        /// <summary>How it is shown and handled.</summary>
        public UserObjectFlags DisplayFlags { get; }
    }

    /// <summary>A waypoint: a user object that routes go to.</summary>
    public class WayPoint : UserObject
    {
        public WayPoint(GlobePoint position, string name, UserObjectFlag flags, UserObjectFlags displayFlags)
            : base(position, name, flags, displayFlags)
        {
        }
    }

    /// <summary>The kind of a user object.</summary>
    [Flags]
    public enum UserObjectFlag
    {
        None = 0,
        MAN_OVERBOARD = 1
    }

    /// <summary>How a user object is shown and handled.</summary>
    [Flags]
    public enum UserObjectFlags
    {
        None = 0,
        ShowName = 1,
        ShowSymbol = 2,
        IsMovable = 4
    }

    /// <summary>A user object with a special role.</summary>
    public enum SpecialUserObject
    {
        None
    }

    /// <summary>The zone behaviour of a user object with an area.</summary>
    [Flags]
    public enum ZoneFlags
    {
        None = 0
    }

    /// <summary>What happened to a user object.</summary>
    public enum LocalUserObjectEventTypeEnum
    {
        Add,
        Delete,
        Update
    }
}
