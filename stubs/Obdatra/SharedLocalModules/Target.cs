// Stand-in for the suite's tracked target data (Torrimex.Obdatra.SharedLocalModules), written from the Radar application's calls.

using System;
using System.Globalization;
using System.IO;
using Torrimex.Obdatra.Common.UnitConversion;
using Torrimex.Obdatra.EventMediatorPublishableEvents;
using Torrimex.Obdatra.Geo;
using Torrimex.Toolkit.LanguageTranslation;

namespace Torrimex.Obdatra.SharedLocalModules
{
    /// <summary>A tracked target as the tracker sends it.</summary>
    public struct TargetStruct
    {
        public int ID;
        public TargetTypeEnum Type;
        public bool Dangerous;

        /// <summary>Position in degrees.</summary>
        public double Latitude;
        public double Longitude;

        /// <summary>Range (metres) and true bearing (degrees) from own ship.</summary>
        public double Range;
        public double Bearing;

        /// <summary>Course (degrees) and speed (knots) over ground.</summary>
        public double Course;
        public double Speed;

        /// <summary>Course (degrees) and speed (knots) relative to own ship.</summary>
        public double RelativeCourse;
        public double RelativeSpeed;

        /// <summary>Closest point of approach in metres, and the time to it in seconds (negative when it is past).</summary>
        public double CPA;
        public double TCPA;
    }

    /// <summary>A tracked target: the data of an UpdateTargetEventArgs.</summary>
    public class Target
    {
        /// <summary>Reads the target from the data the tracker published.</summary>
        public Target(byte[] data)
        {
            using (var reader = new BinaryReader(new MemoryStream(data)))
            {
                var s = new TargetStruct();
                s.ID = reader.ReadInt32();
                s.Type = (TargetTypeEnum)reader.ReadInt32();
                s.Dangerous = reader.ReadBoolean();
                s.Latitude = reader.ReadDouble();
                s.Longitude = reader.ReadDouble();
                s.Range = reader.ReadDouble();
                s.Bearing = reader.ReadDouble();
                s.Course = reader.ReadDouble();
                s.Speed = reader.ReadDouble();
                s.RelativeCourse = reader.ReadDouble();
                s.RelativeSpeed = reader.ReadDouble();
                s.CPA = reader.ReadDouble();
                s.TCPA = reader.ReadDouble();
                TargetStruct = s;
            }
        }

        public Target(TargetStruct data)
        {
            TargetStruct = data;
        }

        public TargetStruct TargetStruct { get; }

        /// <summary>The tracker's number of the target.</summary>
        public int ServerID
        {
            get { return TargetStruct.ID; }
        }

        public GlobePoint Position
        {
            get { return new GlobePoint(Angle.Deg(TargetStruct.Latitude), Angle.Deg(TargetStruct.Longitude)); }
        }

        /// <summary>The data as the tracker publishes it.</summary>
        public byte[] ToBytes()
        {
            var stream = new MemoryStream();
            using (var writer = new BinaryWriter(stream))
            {
                TargetStruct s = TargetStruct;
                writer.Write(s.ID);
                writer.Write((int)s.Type);
                writer.Write(s.Dangerous);
                writer.Write(s.Latitude);
                writer.Write(s.Longitude);
                writer.Write(s.Range);
                writer.Write(s.Bearing);
                writer.Write(s.Course);
                writer.Write(s.Speed);
                writer.Write(s.RelativeCourse);
                writer.Write(s.RelativeSpeed);
                writer.Write(s.CPA);
                writer.Write(s.TCPA);
            }
            return stream.ToArray();
        }

        /// <summary>Whether vectors show the motion relative to own ship for these display settings.</summary>
        public static bool IsRelative(MotionEnum motion, VectorRefEnum vectorRef)
        {
            return vectorRef == VectorRefEnum.Relative || (vectorRef == VectorRefEnum.Match && motion == MotionEnum.Relative);
        }

        /// <summary>ID|status|range|bearing|speed|course|CPA|TCPA, with course and speed true or relative as the vectors show them.</summary>
        public string DetailValuesToString(MotionEnum motion, VectorRefEnum vectorRef)
        {
            TargetStruct s = TargetStruct;
            bool relative = IsRelative(motion, vectorRef);
            NauticalFormatProvider format = NauticalFormatProvider.Instance;
            return string.Join("|", new[]
            {
                s.ID.ToString(CultureInfo.InvariantCulture),
                LT.Get(s.Dangerous ? "Dangerous" : "Tracking"),
                string.Format(format, "{0:ns.DistanceLarge.+u[0.00]}", s.Range),
                string.Format(format, "{0:ns.Bearing.+u[000]}", s.Bearing),
                string.Format(CultureInfo.CurrentCulture, "{0:0.0} kn", relative ? s.RelativeSpeed : s.Speed),
                string.Format(format, "{0:ns.Bearing.+u[000]}", relative ? s.RelativeCourse : s.Course),
                string.Format(format, "{0:ns.DistanceLarge.+u[0.00]}", s.CPA),
                TimeText(s.TCPA),
            });
        }

        /// <summary>A time in seconds as minutes and seconds; a negative time (past) as dashes.</summary>
        public static string TimeText(double seconds)
        {
            if (seconds < 0 || double.IsNaN(seconds))
            {
                return "--:--";
            }
            TimeSpan time = TimeSpan.FromSeconds(Math.Round(seconds));
            return string.Format(CultureInfo.InvariantCulture, "{0:00}:{1:00}", (int)time.TotalMinutes, time.Seconds);
        }
    }
}
