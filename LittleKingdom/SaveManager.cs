/*
 * Saves player settings, won levels and, optionally, the current map as XML in an XNA storage
 * container, and reads them back. Callers set device, then call sauver to write or charger to
 * read; neither does anything unless that device is present and connected. sauver copies live
 * state into the SaveInfo object SI through saveData, then serializes it. charger deserializes
 * into SI, then applies it through loadData, which also starts or stops music. Sound and music are
 * stored as "off" flags, so the getters return their negation.
 */
namespace LittleKingdom
{
    using System;
    using Microsoft.Xna.Framework;
    using Microsoft.Xna.Framework.Storage;
    using System.IO;
    using System.Xml.Serialization;                                         
    
    
    class SaveManager    
    {
        Game1 G;
        Data D;
        SaveInfo SI;
        public StorageDevice device;
        public bool search;
        private bool noMusic;
        private bool noSound;
        bool mapSaved;
        public bool[] victory;
        public SaveManager(Game1 G, Data D)
        {
            this.G = G;
            this.D = D;
            // Eleven flags indexed by level number; getCampaign reads them from index 3 upward.
            victory = new bool[11];
            G.Components.Add(new Microsoft.Xna.Framework.GamerServices.GamerServicesComponent(G));
            SI = new SaveInfo();
        }

        internal bool getSound()
        {
            return !noSound;
        }

        internal void inverseSound()
        {
            noSound = !noSound;
        }
        internal bool getMusic()
        {
            return !noMusic;
        }

        internal void inverseMusic()
        {
            noMusic = !noMusic;
        }


        /// <summary>
        /// Blocks on the async wait handle to open the container synchronously. Any exception
        /// returns null, so the caller's OpenFile call throws and its outer catch silently skips
        /// the load or save.
        /// </summary>
        private static StorageContainer OpenContainer(StorageDevice storageDevice, string saveGameName)
        {
            try
            {
                IAsyncResult result = storageDevice.BeginOpenContainer(saveGameName, null, null);

                result.AsyncWaitHandle.WaitOne();

                StorageContainer container = storageDevice.EndOpenContainer(result);

                result.AsyncWaitHandle.Close();

                return container;
            }
            catch
            {
                return null;
            }
        }

        internal void charger(bool loadMap)
        {
            try
            {
                if (device != null && device.IsConnected)
                {
                    using StorageContainer myContainer = OpenContainer(device, G.gameName);
                    // OpenOrCreate turns a missing save into an empty stream. Deserialization then
                    // fails, SI keeps its previous contents, and loadData still applies them.
                    using (Stream stream = myContainer.OpenFile(G.gameName + ".sav", FileMode.OpenOrCreate))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveInfo));
                        try
                        {
                            SI = (SaveInfo)(serializer.Deserialize(stream));
                        }
                        catch
                        { Console.Write("can't load\n"); 
                        }
                    }
                    loadData(loadMap);
                }
            }
            catch
            { }
        }
        internal void sauver(bool loadMap)
        {
            try
            {
                if (device != null && device.IsConnected)
                {
                    // SI is filled before the container opens, so it holds current values even if
                    // writing fails.
                    saveData(loadMap);
                    using StorageContainer myContainer = OpenContainer(device, G.gameName);
                    // Create truncates any existing file, so a shorter XML document leaves no
                    // stale trailing bytes.
                    using (Stream stream = myContainer.OpenFile(G.gameName + ".sav", FileMode.Create))
                    {
                        XmlSerializer serializer = new XmlSerializer(typeof(SaveInfo));
                        try
                        {
                            serializer.Serialize(stream, SI);
                        }
                        catch 
                        { Console.Write("can't save\n");
                        }
                    }
                }
            }
            catch
            {  }
        
        }
    
        private void saveData(bool loadMap)
        {
            Map map = D.getMap();

            SI.noMusic = noMusic;
            SI.noSound = noSound;
            // This shares the array rather than copying it, so later setVictory calls also change
            // SI.
            SI.victory = victory;
            // When loadMap is false, SI keeps whatever map arrays it already had, and those are
            // written again unchanged.
            if (loadMap)
            {
                SI.x = G.mapSize.X;
                SI.y = G.mapSize.Y;
                if (SI.x != 0)
                {
                    mapSaved = true;
                }
                SI.ground = new int[SI.x * SI.y];
                SI.deco = new int[SI.x * SI.y];
                SI.camp = new int[SI.x * SI.y];
                for (int i = 0; i < G.mapSize.X; i++)
                {
                    for (int j = 0; j < G.mapSize.Y; j++)
                    {
                        Point p = new Point(i, j);
                        // The grid is flattened column by column. With mapSize.Y = 10, cell (2,3)
                        // goes to index 23. loadData must use the same formula.
                        int index = i * G.mapSize.Y + j;
                        SI.ground[index] = map.getGround(p);
                        SI.deco[index] = map.getDeco(p);
                        SI.camp[index] = map.getCamp(p);
                    }
                }
            }
        }
        private void loadData(bool loadMap)
        {
            Map map = D.getMap();
            noMusic = SI.noMusic;
            noSound = SI.noSound;
            victory = SI.victory;
            // A save without victory data deserializes to null. Eleven false flags replace it so
            // indexing stays valid.
            if (victory == null)
            {
                victory = new bool[11];
            }
            if (noMusic)
            {
                D.getSoundManager().stopMusic();
            }
            else
            {
                D.getSoundManager().chooseMusic();
            }
            // A width of 0 means no map was stored, so mapSize is left alone. Width 14 gives size
            // 0 and width 21 gives size 1; any other width leaves D.size unchanged.
            if (SI.x != 0)
            {
                G.mapSize.X = SI.x;
                G.mapSize.Y = SI.y;
                mapSaved = true;
                if (SI.x == 14)
                {
                    D.size = 0;
                }
                if (SI.x == 21)
                {
                    D.size = 1;
                }
            }

            if (loadMap)
            {
                // Data is reset before the cells are written, so no earlier state mixes with the
                // loaded map.
                D.reset();
                for (int i = 0; i < G.mapSize.X; i++)
                {
                    for (int j = 0; j < G.mapSize.Y; j++)
                    {
                        int index = i * G.mapSize.Y + j;
                        Point p = new Point(i, j);
                        map.setGround(p, SI.ground[index]);
                        map.setDeco(p, SI.deco[index]);
                        // A camp is restored only where a camp value was saved (not -1) and the
                        // cell has positive decoration.
                        if (SI.camp[index] != -1 && SI.deco[index] > 0)
                        {
                            map.setCampShort(p, SI.camp[index]);
                        }
                    }
                }
            }
        }

        internal int getCampaign()
        {
            // The scan starts at level 3 and returns the first level not yet won, or the last
            // level once all are won.
            int i = 3;
            while (i < victory.Length - 1 && victory[i])
            {
                i++;
            }
            return i;
        }

        internal bool getMapSaved()
        {
            return mapSaved;
        }

        /// <summary>
        /// num must be below 11, or the array access throws.
        /// </summary>
        internal void setVictory(int num)
        {
            victory[num] = true;
        }

        internal bool getVictory(int num) {
            return victory[num];
        }
    }
}
