/*
 * Builds the wave list for the current map from an XML text asset, using map 1 when Global.map is
 * still 0. Each Wave element's Time attribute becomes the wave time, and each nested Enemy element
 * becomes an EnemyModel built from its State and Step attributes. The method also parses the
 * comma-separated enemyPos attribute of the Total element into Global.initEnemy, so loadMap has to
 * run before anything reads that array.
 */
using UnityEngine;
using Game.Model;
using System.Collections.Generic;
using System.Xml.Linq;
using Game.Controller;

namespace Game.Init
{
    public class InitMap
    {

        public InitMap()
        {

        }

        public static List<WaveModel> loadMap()
        {
            List<WaveModel> listWave = new List<WaveModel>();
            if (Global.map == 0)
            {
                Global.map = 1;
            }
            // Global.map 3 loads the asset at Resources path Map/Map3; if no such asset exists,
            // the cast yields null and the next line throws.
            TextAsset readText = Resources.Load("Map/Map" + Global.map) as TextAsset;
            XDocument doc = XDocument.Parse(readText.text);
            XElement root = doc.Element("Elements");
            var waves = root.Elements("Wave");
            foreach (XElement wav in waves)
            {
                WaveModel wave = new WaveModel();
                List<EnemyModel> listEnemy = new List<EnemyModel>();
                wave.time = float.Parse(wav.Attribute("Time").Value);
                var enemies = wav.Elements("Enemy");
                foreach (XElement eny in enemies)
                {
                    EnemyModel enemy = InitMap.initEnemy(int.Parse(eny.Attribute("State").Value), int.Parse(eny.Attribute("Step").Value));
                    listEnemy.Add(enemy);
                }
                wave.enemy = listEnemy;
                listWave.Add(wave);
            }
            // The array is recreated on every load, so values from an earlier map do not carry
            // over. For example, enemyPos "2,0,5" fills the first three entries with 2, 0 and 5,
            // and the rest stay 0.
            Global.initEnemy = new int[14];
            string initEnemy = root.Element("Total").Attribute("enemyPos").Value;
            string[] data = initEnemy.Split(',');
            for (int i = 0; i < data.Length; i++)
            {
                Global.initEnemy[i] = int.Parse(data[i]);
            }
            return listWave;
        }

        private static EnemyModel initEnemy(int state, int step)
        {
            return new EnemyModel()
            {
                state = state,
                step = step
            };
        }
    }
}
