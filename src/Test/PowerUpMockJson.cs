/*
 * Builds power-up drop tables in code and defines the serializable classes that hold them. Start
 * calls three builders, one per game type. Each builder fills four PositionRatios for race
 * positions 1 to 4 with first-half and second-half lists of id and weight pairs, then places them
 * into a Powerups array in position order. Run ids are 1 to 9, rope ids lie in 101 to 109 and car
 * ids are 201 to 208, and every list's weights add up to 100. PowerupTypes, Powerup, PowerupInfo
 * and PowerList describe power-ups by id and name, with room for three game types.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Test
{
    /// <summary>
    /// Builds the power-up drop tables for three game types (run, rope and car), one PositionRatios
    /// entry per race position with separate first-half and second-half ratio lists.
    /// </summary>
    public class PowerupJson : MonoBehaviour
    {
        /// <summary>
        /// Unity calls Start once, before the component's first frame update; the three builders
        /// share no state, so their call order does not change what each one builds.
        /// </summary>
        private void Start()
        {
            RunPowerUpTypeJson();
            RopePowerUpTypeJson();
            CarPowerUpTypeJson();
        }

        /// <summary>
        /// Run tables use ids 1 to 9, nine entries per half for each of four positions, listed in
        /// the order 2, 3, 4, 1, 5, 6, 7, 8, 9 rather than sorted by id.
        /// </summary>
        private void RunPowerUpTypeJson()
        {
            // Position 1: both halves are identical, ids 5, 6 and 7 have weight 0, and id 9 has
            // the largest weight, 30 of 100.
            var pos1 = new PositionRatios();
            pos1.position = 1;
            // Each Ratios pairs a power-up id with an integer weight, here id 2 with 20; the first
            // half sums 20+5+20+5+0+0+0+20+30 = 100.
            pos1.firstHalfRatios.Add(new Ratios(2, 20));
            pos1.firstHalfRatios.Add(new Ratios(3, 5));
            pos1.firstHalfRatios.Add(new Ratios(4, 20));
            pos1.firstHalfRatios.Add(new Ratios(1, 5));
            pos1.firstHalfRatios.Add(new Ratios(5, 0));
            pos1.firstHalfRatios.Add(new Ratios(6, 0));
            pos1.firstHalfRatios.Add(new Ratios(7, 0));
            pos1.firstHalfRatios.Add(new Ratios(8, 20));
            pos1.firstHalfRatios.Add(new Ratios(9, 30));
            
            // For position 1 the second half repeats the first half entry for entry.
            pos1.secondHalfRatios.Add(new Ratios(2, 20));
            pos1.secondHalfRatios.Add(new Ratios(3, 5));
            pos1.secondHalfRatios.Add(new Ratios(4, 20));
            pos1.secondHalfRatios.Add(new Ratios(1, 5));
            pos1.secondHalfRatios.Add(new Ratios(5, 0));
            pos1.secondHalfRatios.Add(new Ratios(6, 0));
            pos1.secondHalfRatios.Add(new Ratios(7, 0));
            pos1.secondHalfRatios.Add(new Ratios(8, 20));
            pos1.secondHalfRatios.Add(new Ratios(9, 30));



            // Position 2: between halves 5 weight moves from id 2 (15 to 10) to id 5 (0 to 5), so
            // the total stays 100.
            var pos2 = new PositionRatios();
            pos2.position = 2;
            pos2.firstHalfRatios.Add(new Ratios(2, 15));
            pos2.firstHalfRatios.Add(new Ratios(3, 15));
            pos2.firstHalfRatios.Add(new Ratios(4, 5));
            pos2.firstHalfRatios.Add(new Ratios(1, 15));
            pos2.firstHalfRatios.Add(new Ratios(5, 0));
            pos2.firstHalfRatios.Add(new Ratios(6, 15));
            pos2.firstHalfRatios.Add(new Ratios(7, 5));
            pos2.firstHalfRatios.Add(new Ratios(8, 15));
            pos2.firstHalfRatios.Add(new Ratios(9, 15));
            
            pos2.secondHalfRatios.Add(new Ratios(2, 10));
            pos2.secondHalfRatios.Add(new Ratios(3, 15));
            pos2.secondHalfRatios.Add(new Ratios(4, 5));
            pos2.secondHalfRatios.Add(new Ratios(1, 15));
            pos2.secondHalfRatios.Add(new Ratios(5, 5));
            pos2.secondHalfRatios.Add(new Ratios(6, 15));
            pos2.secondHalfRatios.Add(new Ratios(7, 5));
            pos2.secondHalfRatios.Add(new Ratios(8, 15));
            pos2.secondHalfRatios.Add(new Ratios(9, 15));

            // Position 3: in the second half id 2 drops 10 to 5 and id 8 drops 15 to 10, while id
            // 5 rises 0 to 10, keeping the total at 100.
            var pos3 = new PositionRatios();
            pos3.position = 3;
            pos3.firstHalfRatios.Add(new Ratios(2, 10));
            pos3.firstHalfRatios.Add(new Ratios(3, 15));
            pos3.firstHalfRatios.Add(new Ratios(4, 5));
            pos3.firstHalfRatios.Add(new Ratios(1, 20));
            pos3.firstHalfRatios.Add(new Ratios(5, 0));
            pos3.firstHalfRatios.Add(new Ratios(6, 15));
            pos3.firstHalfRatios.Add(new Ratios(7, 10));
            pos3.firstHalfRatios.Add(new Ratios(8, 15));
            pos3.firstHalfRatios.Add(new Ratios(9, 10));
            
            pos3.secondHalfRatios.Add(new Ratios(2, 5));
            pos3.secondHalfRatios.Add(new Ratios(3, 15));
            pos3.secondHalfRatios.Add(new Ratios(4, 5));
            pos3.secondHalfRatios.Add(new Ratios(1, 20));
            pos3.secondHalfRatios.Add(new Ratios(5, 10));
            pos3.secondHalfRatios.Add(new Ratios(6, 15));
            pos3.secondHalfRatios.Add(new Ratios(7, 10));
            pos3.secondHalfRatios.Add(new Ratios(8, 10));
            pos3.secondHalfRatios.Add(new Ratios(9, 10));
            
            // Position 4: ids 2, 4 and 9 are 0 in both halves. In the second half id 1 drops 25 to
            // 20 and id 8 drops 15 to 5, while id 5 rises 0 to 15; the losses of 5 + 10 = 15 match
            // the gain, so the sum stays 100.
            var pos4 = new PositionRatios();
            pos4.position = 4;
            pos4.firstHalfRatios.Add(new Ratios(2, 0));
            pos4.firstHalfRatios.Add(new Ratios(3, 20));
            pos4.firstHalfRatios.Add(new Ratios(4, 0));
            pos4.firstHalfRatios.Add(new Ratios(1, 25));
            pos4.firstHalfRatios.Add(new Ratios(5, 0));
            pos4.firstHalfRatios.Add(new Ratios(6, 20));
            pos4.firstHalfRatios.Add(new Ratios(7, 20));
            pos4.firstHalfRatios.Add(new Ratios(8, 15));
            pos4.firstHalfRatios.Add(new Ratios(9, 0));
            
            pos4.secondHalfRatios.Add(new Ratios(2, 0));
            pos4.secondHalfRatios.Add(new Ratios(3, 20));
            pos4.secondHalfRatios.Add(new Ratios(4, 0));
            pos4.secondHalfRatios.Add(new Ratios(1, 20));
            pos4.secondHalfRatios.Add(new Ratios(5, 15));
            pos4.secondHalfRatios.Add(new Ratios(6, 20));
            pos4.secondHalfRatios.Add(new Ratios(7, 20));
            pos4.secondHalfRatios.Add(new Ratios(8, 5));
            pos4.secondHalfRatios.Add(new Ratios(9, 0));
            
            // Powerups allocates four empty slots; positions[i] holds race position i + 1, so
            // index 0 is position 1 and index 3 is position 4.
            var powerups = new Powerups();
            powerups.positions[0] = pos1;
            powerups.positions[1] = pos2;
            powerups.positions[2] = pos3;
            powerups.positions[3] = pos4;
        }

        /// <summary>
        /// Rope tables use ids in 101 to 109, nine entries per half, with 109 listed before 107 and
        /// 108.
        /// </summary>
        private void RopePowerUpTypeJson()
        {
            var pos1 = new PositionRatios();
            pos1.position = 1;
            // Position 1 first half: 25+5+20+5+0+10+10+10+15 = 100, with id 105 at weight 0.
            pos1.firstHalfRatios.Add(new Ratios(102, 25));
            pos1.firstHalfRatios.Add(new Ratios(103, 5));
            pos1.firstHalfRatios.Add(new Ratios(104, 20));
            pos1.firstHalfRatios.Add(new Ratios(101, 5));
            pos1.firstHalfRatios.Add(new Ratios(105, 0));
            pos1.firstHalfRatios.Add(new Ratios(106, 10));
            pos1.firstHalfRatios.Add(new Ratios(109, 10));
            pos1.firstHalfRatios.Add(new Ratios(107, 10));
            pos1.firstHalfRatios.Add(new Ratios(108, 15));
            
            pos1.secondHalfRatios.Add(new Ratios(102, 25));
            pos1.secondHalfRatios.Add(new Ratios(103, 5));
            pos1.secondHalfRatios.Add(new Ratios(104, 20));
            pos1.secondHalfRatios.Add(new Ratios(104, 5));
            pos1.secondHalfRatios.Add(new Ratios(105, 0));
            pos1.secondHalfRatios.Add(new Ratios(106, 10));
            pos1.secondHalfRatios.Add(new Ratios(109, 10));
            pos1.secondHalfRatios.Add(new Ratios(107, 10));
            pos1.secondHalfRatios.Add(new Ratios(108, 15));



            // Position 2: in the second half id 102 drops 20 to 15 and id 105 rises 0 to 5; the
            // other seven weights are unchanged.
            var pos2 = new PositionRatios();
            pos2.position = 2;
            pos2.firstHalfRatios.Add(new Ratios(102, 20));
            pos2.firstHalfRatios.Add(new Ratios(103, 15));
            pos2.firstHalfRatios.Add(new Ratios(104, 10));
            pos2.firstHalfRatios.Add(new Ratios(101, 15));
            pos2.firstHalfRatios.Add(new Ratios(105, 0));
            pos2.firstHalfRatios.Add(new Ratios(106, 10));
            pos2.firstHalfRatios.Add(new Ratios(109, 10));
            pos2.firstHalfRatios.Add(new Ratios(107, 10));
            pos2.firstHalfRatios.Add(new Ratios(108, 10));
            
            pos2.secondHalfRatios.Add(new Ratios(102, 15));
            pos2.secondHalfRatios.Add(new Ratios(103, 15));
            pos2.secondHalfRatios.Add(new Ratios(104, 10));
            pos2.secondHalfRatios.Add(new Ratios(101, 15));
            pos2.secondHalfRatios.Add(new Ratios(105, 5));
            pos2.secondHalfRatios.Add(new Ratios(106, 10));
            pos2.secondHalfRatios.Add(new Ratios(109, 10));
            pos2.secondHalfRatios.Add(new Ratios(107, 10));
            pos2.secondHalfRatios.Add(new Ratios(108, 10));

            // Position 3: in the second half id 105 rises 5 to 10 and id 108 drops 15 to 10; every
            // other weight matches the first half.
            var pos3 = new PositionRatios();
            pos3.position = 3;
            pos3.firstHalfRatios.Add(new Ratios(102, 10));
            pos3.firstHalfRatios.Add(new Ratios(103, 15));
            pos3.firstHalfRatios.Add(new Ratios(104, 5));
            pos3.firstHalfRatios.Add(new Ratios(101, 15));
            pos3.firstHalfRatios.Add(new Ratios(105, 5));
            pos3.firstHalfRatios.Add(new Ratios(106, 10));
            pos3.firstHalfRatios.Add(new Ratios(109, 10));
            pos3.firstHalfRatios.Add(new Ratios(107, 15));
            pos3.firstHalfRatios.Add(new Ratios(108, 15));
            
            pos3.secondHalfRatios.Add(new Ratios(102, 10));
            pos3.secondHalfRatios.Add(new Ratios(103, 15));
            pos3.secondHalfRatios.Add(new Ratios(104, 5));
            pos3.secondHalfRatios.Add(new Ratios(101, 15));
            pos3.secondHalfRatios.Add(new Ratios(105, 10));
            pos3.secondHalfRatios.Add(new Ratios(106, 10));
            pos3.secondHalfRatios.Add(new Ratios(109, 10));
            pos3.secondHalfRatios.Add(new Ratios(107, 15));
            pos3.secondHalfRatios.Add(new Ratios(108, 10));
            
            // Position 4: ids 102 and 104 are 0 in both halves. Id 105 starts highest at 25 and
            // falls to 10, while id 103 rises 15 to 25 and id 101 rises 10 to 15, so the changes
            // -15 + 10 + 5 cancel out.
            var pos4 = new PositionRatios();
            pos4.position = 4;
            pos4.firstHalfRatios.Add(new Ratios(102, 0));
            pos4.firstHalfRatios.Add(new Ratios(103, 15));
            pos4.firstHalfRatios.Add(new Ratios(104, 0));
            pos4.firstHalfRatios.Add(new Ratios(101, 10));
            pos4.firstHalfRatios.Add(new Ratios(105, 25));
            pos4.firstHalfRatios.Add(new Ratios(106, 15));
            pos4.firstHalfRatios.Add(new Ratios(109, 10));
            pos4.firstHalfRatios.Add(new Ratios(107, 15));
            pos4.firstHalfRatios.Add(new Ratios(108, 10));
            
            pos4.secondHalfRatios.Add(new Ratios(102, 0));
            pos4.secondHalfRatios.Add(new Ratios(103, 25));
            pos4.secondHalfRatios.Add(new Ratios(104, 0));
            pos4.secondHalfRatios.Add(new Ratios(101, 15));
            pos4.secondHalfRatios.Add(new Ratios(105, 10));
            pos4.secondHalfRatios.Add(new Ratios(106, 15));
            pos4.secondHalfRatios.Add(new Ratios(109, 10));
            pos4.secondHalfRatios.Add(new Ratios(107, 15));
            pos4.secondHalfRatios.Add(new Ratios(108, 10));
            
            // Same layout as the run table: the array index is the position minus 1.
            var powerups = new Powerups();
            powerups.positions[0] = pos1;
            powerups.positions[1] = pos2;
            powerups.positions[2] = pos3;
            powerups.positions[3] = pos4;
        }
        
        /// <summary>
        /// Car tables use ids 201 to 208, eight entries per half, listed with 208 before 206 and
        /// 207.
        /// </summary>
        private void CarPowerUpTypeJson()
        {
            var pos1 = new PositionRatios();
            pos1.position = 1;
            // Position 1 first half: 30+5+20+5+0+10+10+20 = 100, with id 202 highest and id 205 at
            // 0; the second half is identical.
            pos1.firstHalfRatios.Add(new Ratios(202, 30));
            pos1.firstHalfRatios.Add(new Ratios(203, 5));
            pos1.firstHalfRatios.Add(new Ratios(204, 20));
            pos1.firstHalfRatios.Add(new Ratios(201, 5));
            pos1.firstHalfRatios.Add(new Ratios(205, 0));
            pos1.firstHalfRatios.Add(new Ratios(208, 10));
            pos1.firstHalfRatios.Add(new Ratios(206, 10));
            pos1.firstHalfRatios.Add(new Ratios(207, 20));

            pos1.secondHalfRatios.Add(new Ratios(202, 30));
            pos1.secondHalfRatios.Add(new Ratios(203, 5));
            pos1.secondHalfRatios.Add(new Ratios(204, 20));
            pos1.secondHalfRatios.Add(new Ratios(201, 5));
            pos1.secondHalfRatios.Add(new Ratios(205, 0));
            pos1.secondHalfRatios.Add(new Ratios(208, 10));
            pos1.secondHalfRatios.Add(new Ratios(206, 10));
            pos1.secondHalfRatios.Add(new Ratios(207, 20));

            // Position 2: between halves id 201 drops 20 to 15 and id 205 rises 0 to 5; the rest
            // stay the same.
            var pos2 = new PositionRatios();
            pos2.position = 2;
            pos2.firstHalfRatios.Add(new Ratios(202, 15));
            pos2.firstHalfRatios.Add(new Ratios(203, 15));
            pos2.firstHalfRatios.Add(new Ratios(204, 10));
            pos2.firstHalfRatios.Add(new Ratios(201, 20));
            pos2.firstHalfRatios.Add(new Ratios(205, 0));
            pos2.firstHalfRatios.Add(new Ratios(208, 15));
            pos2.firstHalfRatios.Add(new Ratios(206, 15));
            pos2.firstHalfRatios.Add(new Ratios(207, 10));

            pos2.secondHalfRatios.Add(new Ratios(202, 15));
            pos2.secondHalfRatios.Add(new Ratios(203, 15));
            pos2.secondHalfRatios.Add(new Ratios(204, 10));
            pos2.secondHalfRatios.Add(new Ratios(201, 15));
            pos2.secondHalfRatios.Add(new Ratios(205, 5));
            pos2.secondHalfRatios.Add(new Ratios(208, 15));
            pos2.secondHalfRatios.Add(new Ratios(206, 15));
            pos2.secondHalfRatios.Add(new Ratios(207, 10));

            // Position 3: the second half moves weight to id 205 (5 to 20), taking 10 from id 203
            // (20 to 10) and 5 from id 206 (20 to 15).
            var pos3 = new PositionRatios();
            pos3.position = 3;
            pos3.firstHalfRatios.Add(new Ratios(202, 10));
            pos3.firstHalfRatios.Add(new Ratios(203, 20));
            pos3.firstHalfRatios.Add(new Ratios(204, 5));
            pos3.firstHalfRatios.Add(new Ratios(201, 15));
            pos3.firstHalfRatios.Add(new Ratios(205, 5));
            pos3.firstHalfRatios.Add(new Ratios(208, 20));
            pos3.firstHalfRatios.Add(new Ratios(206, 20));
            pos3.firstHalfRatios.Add(new Ratios(207, 5));

            pos3.secondHalfRatios.Add(new Ratios(202, 10));
            pos3.secondHalfRatios.Add(new Ratios(203, 10));
            pos3.secondHalfRatios.Add(new Ratios(204, 5));
            pos3.secondHalfRatios.Add(new Ratios(201, 15));
            pos3.secondHalfRatios.Add(new Ratios(205, 20));
            pos3.secondHalfRatios.Add(new Ratios(208, 20));
            pos3.secondHalfRatios.Add(new Ratios(206, 15));
            pos3.secondHalfRatios.Add(new Ratios(207, 5));

            // Position 4: ids 202, 204 and 207 are 0 in both halves. In the second half ids 203
            // and 201 each drop 25 to 20 and id 205 rises 10 to 20.
            var pos4 = new PositionRatios();
            pos4.position = 4;
            pos4.firstHalfRatios.Add(new Ratios(202, 0));
            pos4.firstHalfRatios.Add(new Ratios(203, 25));
            pos4.firstHalfRatios.Add(new Ratios(204, 0));
            pos4.firstHalfRatios.Add(new Ratios(201, 25));
            pos4.firstHalfRatios.Add(new Ratios(205, 10));
            pos4.firstHalfRatios.Add(new Ratios(208, 20));
            pos4.firstHalfRatios.Add(new Ratios(206, 20));
            pos4.firstHalfRatios.Add(new Ratios(207, 0));

            pos4.secondHalfRatios.Add(new Ratios(202, 0));
            pos4.secondHalfRatios.Add(new Ratios(203, 20));
            pos4.secondHalfRatios.Add(new Ratios(204, 0));
            pos4.secondHalfRatios.Add(new Ratios(201, 20));
            pos4.secondHalfRatios.Add(new Ratios(205, 20));
            pos4.secondHalfRatios.Add(new Ratios(208, 20));
            pos4.secondHalfRatios.Add(new Ratios(206, 20));
            pos4.secondHalfRatios.Add(new Ratios(207, 0));
            
            var powerups = new Powerups();
            powerups.positions[0] = pos1;
            powerups.positions[1] = pos2;
            powerups.positions[2] = pos3;
            powerups.positions[3] = pos4;
        }
    }

    /// <summary>
    /// [Serializable] lets Unity's serializer, including JsonUtility, read and write the public
    /// fields of these classes.
    /// </summary>
    [System.Serializable]
    public class Powerups
    {
        /// <summary>
        /// One entry per race position, ordered by position; slots that are never assigned stay
        /// null.
        /// </summary>
        public PositionRatios[] positions;

        public Powerups()
        {
            // Fixed length 4: valid indices are 0 to 3, and writing positions[4] throws
            // IndexOutOfRangeException.
            positions = new PositionRatios[4];
        }
    }

    [System.Serializable]
    public class PositionRatios
    {
        /// <summary>
        /// One-based race position, while the builders store it at index position - 1 in
        /// Powerups.positions.
        /// </summary>
        public int position;
        /// <summary>
        /// Id and weight pairs for the first half; in the tables built above, each list's weights
        /// add up to 100.
        /// </summary>
        public List<Ratios> firstHalfRatios;
        /// <summary>
        /// Same shape as firstHalfRatios; its weights can differ from the first half's for the same
        /// id.
        /// </summary>
        public List<Ratios> secondHalfRatios;

        /// <summary>
        /// Both lists start empty rather than null, so the builders can call Add straight after
        /// construction.
        /// </summary>
        public PositionRatios()
        {
            firstHalfRatios = new List<Ratios>();
            secondHalfRatios = new List<Ratios>();
        }
    }

    [System.Serializable]
    public class Ratios
    {
        /// <summary>
        /// Power-up id; the tables above use 1 to 9 for run, 101 to 109 for rope and 201 to 208 for
        /// car.
        /// </summary>
        public int pwrID;
        /// <summary>
        /// Integer weight; a weight of 0 still keeps the id listed. Every list built above totals
        /// 100.
        /// </summary>
        public int ratio;

        /// <summary>
        /// The parameter is also named ratio, so this.ratio is needed to assign the field instead
        /// of assigning the parameter to itself.
        /// </summary>
        public Ratios(int id, int ratio)
        {
            pwrID = id;
            this.ratio = ratio;
        }
    }

    /// <summary>
    /// Holds nine named int fields, each zero until assigned.
    /// </summary>
    [System.Serializable]
    public class PowerupTypes
    {
        public int bomb;
        public int freeze;
        public int shield;
        public int speeder;
        public int teleport;
        public int lightning;
        public int magnet;
        public int jetpack;
        public int saw;
    }

    [System.Serializable]
    public class Powerup
    {
        /// <summary>
        /// Three slots, one per game type, each null until assigned.
        /// </summary>
        public PowerupInfo[] powerupInfos;

        public Powerup()
        {
            powerupInfos = new PowerupInfo[3];
        }
    }

    [System.Serializable]
    public class PowerupInfo
    {
        /// <summary>
        /// Identifies which game type this power list describes.
        /// </summary>
        public int gameType;
        /// <summary>
        /// Id and name pairs; the constructor starts it as an empty list.
        /// </summary>
        public List<PowerList> powerList;

        public PowerupInfo()
        {
            powerList = new List<PowerList>();
        }
    }

    [System.Serializable]
    public class PowerList
    {
        public int powerID;
        public string powerName;

        /// <summary>
        /// Pairs a power id with a name; there is no parameterless constructor, so both values must
        /// be supplied.
        /// </summary>
        public PowerList(int pID, string pName)
        {
            powerID = pID;
            powerName = pName;
        }
    }
}
