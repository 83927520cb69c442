/*
 * Loads every car route record from JSON when InitCarData runs and answers lookups by spawn-point
 * key: the full record, its car IDs, its despawn point and the next car to spawn. Each point's
 * spawn order cycles through its ID array, using a position kept in BornIdx. InitCarData must run
 * before any lookup, because all the dictionaries start out null.
 */
using BlackHole.Tools;
using System.Collections.Generic;
using System.Linq;

namespace BlackHole.Car {
    public class CarData {

        static List<string> CarPoints {
            get;
            set;
        }

        static Dictionary<string, DynamicCar> CarBornDataDic {
            get;
            set;
        }

        static Dictionary<string, string[]> CarIDDic {
            get;
            set;
        }

        static Dictionary<string, int> BornIdx {
            get;
            set;
        }


        /// <summary>
        /// Clears and reuses the existing dictionaries, so references from GetCarBornAllData and
        /// GetCarAllData stay valid and show the new contents. The old point list is cleared and
        /// then replaced, so a caller holding it sees it empty.
        /// </summary>
        public static void InitCarData() {
            if (CarBornDataDic == null) {
                CarBornDataDic = new Dictionary<string, DynamicCar>();
            }
            CarBornDataDic.Clear();
            if (CarIDDic == null) {
                CarIDDic = new Dictionary<string, string[]>();
            }
            CarIDDic.Clear();
            if (BornIdx == null) {
                BornIdx = new Dictionary<string, int>();
            }
            BornIdx.Clear();
            if (CarPoints != null) {
                CarPoints.Clear();
            }

            // Every DynamicCar record key becomes a spawn point, and each record is then loaded
            // again by that key.
            CarPoints = JsonTools.LoadAllJsonData<DynamicCar>().Keys.ToList();
            for (int i = 0; i < CarPoints.Count; i++) {
                DynamicCar dc = JsonTools.LoadJsonData<DynamicCar>(CarPoints[i]);
                CarBornDataDic.Add(CarPoints[i], dc);
                CarIDDic.Add(CarPoints[i], dc.CarID);
                BornIdx.Add(CarPoints[i], 0);
            }
        }


        /// <summary>
        /// Returns null for an empty or unknown key. GetEndPlace and GetBornCarId index directly
        /// and throw instead.
        /// </summary>
        public static string[] GetCarIDByKey(string key) {
            if (!string.IsNullOrEmpty(key) && CarIDDic.ContainsKey(key)) {
                return CarIDDic[key];
            }
            return null;
        }
        public static DynamicCar GetCarBornDataByKey(string key) {
            if (!string.IsNullOrEmpty(key) && CarBornDataDic.ContainsKey(key)) {
                return CarBornDataDic[key];
            }
            return null;
        }


        public static List<string> GetCarPoints() {
            return CarPoints;
        }

        public static Dictionary<string, DynamicCar> GetCarBornAllData() {
            return CarBornDataDic;
        }

        public static Dictionary<string, string[]> GetCarAllData() {
            return CarIDDic;
        }


        public static string GetEndPlace(string bornPoint) {
            return CarBornDataDic[bornPoint].DespawnPoint;
        }

        /// <summary>
        /// Round-robin per point: IDs ["A","B","C"] return A, B, C, then A again, as the stored
        /// index moves 1, 2, then wraps from 3 to 0. An empty ID array throws on the first call.
        /// </summary>
        public static string GetBornCarId(string bornPoint) {
            int currentIdx = BornIdx[bornPoint];
            string id = CarIDDic[bornPoint][currentIdx];
            currentIdx += 1;
            if (currentIdx >= CarIDDic[bornPoint].Length) {
                currentIdx = 0;
            }
            BornIdx[bornPoint] = currentIdx;
            return id;
        }

    }
}
