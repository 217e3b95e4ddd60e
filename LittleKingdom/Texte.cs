/*
 * Holds the localized strings and the scripted dialogues, and queues dialogues for display. reset
 * loads both content assets, builds the per-dialogue speaker table and empties a nine-slot queue.
 * Dialogues are added with setDialogue, read from the head with getBeingRead and dropped with
 * passDialogue. Each speaker entry ties a dialogue to a mission through Y and to a trigger stage
 * through Z, which the three stage scans match against 0, 1 and 2. eventDone lets each dialogue be
 * queued at most once per reset, and only in one-player games.
 */
using System;
using Microsoft.Xna.Framework;
namespace LittleKingdom {
    class Texte {
        private Game1 G;
        private Data D;
        /// <summary>
        /// Suffix of both asset names; it keeps its default of 0 unless assigned.
        /// </summary>
        private int langage;
        private String [] texte;
        private String [,] dialogue;
        private Vector3 [] speaker;
        /// <summary>
        /// Per dialogue: true once queued or marked by setEventDone, which blocks any later
        /// queueing of it.
        /// </summary>
        private bool [] eventDone;
        /// <summary>
        /// Capacity of the dialogue queue.
        /// </summary>
        private int max = 9;
        /// <summary>
        /// FIFO of dialogue numbers packed from index 0, with -1 in every free slot; index 0 is the
        /// dialogue being read.
        /// </summary>
        private int [] dialToRead;
        /// <summary>
        /// Holds the string count after loadTexte and the dialogue count after loadDialogue; reset
        /// calls them in that order, so later code sees the dialogue count.
        /// </summary>
        private int dialNb;
        public Texte(Game1 G, Data D) {
            this.G = G;
            this.D = D;
            reset();
        }
        /// <summary>
        /// This also forgets which dialogues were already shown, because loadDialogue allocates a
        /// fresh eventDone.
        /// </summary>
        internal void reset() {
            loadTexte();
            loadDialogue();
            dialToRead = new int [max];
            for(int counter=0; counter<max; counter++) {
                dialToRead[counter] = -1;
            }
        }
        public void loadTexte() {
            // Copies file.nb strings from the text asset; getTexte indexes them directly.
            OText file = G.Content.Load<OText>("country/text"+langage);
            dialNb = file.nb;
            texte = new String[dialNb];
            for(int y=0; y<dialNb; y++) {
                texte[y] = file.text[y];
            }
        }
        /// <summary>
        /// The asset stores seven strings per dialogue: the first six become its lines and the
        /// seventh is skipped. For example, 546 strings give 546/7 = 78 dialogues, and integer
        /// division drops any remainder under 7.
        /// </summary>
        public void loadDialogue() {
            OText file = G.Content.Load<OText>("country/Dial"+langage);
            dialNb = file.nb/7;
            eventDone = new bool[dialNb];
            speaker = new Vector3[dialNb];
            dialogue = new String[dialNb, 6];
            for(int y=0; y<dialNb; y++) {
                for(int x=0; x<6; x++) {
                    dialogue[y, x] = file.text[y*7+x];
                }
            }
            // setSpeaker writes fixed entries up to index 77, so the asset must hold at least 78
            // dialogues.
            setSpeaker();
        }
        public String getTexte(int phrase) {
            return texte[phrase];
        }
        internal String getDialogue(int num, int ligne) {
            return dialogue[num, ligne];
        }
        internal void setEventDone(int num) {
            eventDone[num] = true;
        }
        /// <summary>
        /// Queues dialogue val only in a one-player game, only once, and only when its speaker Y
        /// equals the current mission. It goes into the first free slot, and true reports that it
        /// was queued.
        /// </summary>
        public bool setDialogue(int val) {
            if(G.playerNb == 1
                && !eventDone[val]
                && inThisMission(val)
                ) {
                eventDone[val] = true;
                int counter = 0;
                while(dialToRead[counter] != -1) {
                    counter++;
                }
                dialToRead[counter] = val;
                return true;
            }
            return false;
        }
        /// <summary>
        /// Drops the head and shifts the rest forward, refilling the last slot with -1; does
        /// nothing when the queue is empty.
        /// </summary>
        internal void passDialogue() {
            if(dialToRead[0] != -1) {
                for(int counter=0; counter<max-1; counter++) {
                    dialToRead[counter] = dialToRead[counter+1];
                }
                dialToRead[max-1] = -1;
                // When the last queued dialogue is passed while paused, the game is unpaused and
                // the mission's stage-1 dialogues are queued after those.
                if(dialToRead[0] == -1 && G.pause) {
                    G.pause = false;
                    setStartDialogue();
                }
            }
        }
        /// <summary>
        /// Returns -1 when nothing is queued.
        /// </summary>
        internal int getBeingRead() {
            return dialToRead[0];
        }
        private bool inThisMission(int val) {
            if(D.mission == (int)getSpeaker(val).Y) {
                return true;
            }
            else { return false;}
        }
        //par où commence dialogue
        internal void setMenuDialogue() {
            for(int counter=0; counter<dialNb; counter++) {
                int mission = (int)getSpeaker(counter).Y;
                int start = (int)getSpeaker(counter).Z;            
                if(D.mission == mission
                    && start == 0) {
                    setDialogue(counter);
                }
            }
        }
        /// <summary>
        /// Same scan for Z 1; passDialogue also calls it once the queue empties while paused.
        /// </summary>
        internal void setStartDialogue() {
            for(int counter=0; counter<dialNb; counter++) {
                int mission = (int)getSpeaker(counter).Y;
                int start = (int)getSpeaker(counter).Z;            
                if(D.mission == mission
                    && start == 1) {
                    setDialogue(counter);
                }
            }
        }
        /// <summary>
        /// Same scan for Z 2.
        /// </summary>
        internal void setEndDialogue() {
            for(int counter=0; counter<dialNb; counter++) {
                int mission = (int)getSpeaker(counter).Y;
                int start = (int)getSpeaker(counter).Z;            
                if(D.mission == mission
                    && start == 2) {
                    setDialogue(counter);
                }
            }
        }
        public Vector3 getSpeaker(int val) {
            return speaker[val];
        }
        /// <summary>
        /// Sets every entry to (-1,-1,-1), then fills entries 0 to 77. Entries left at -1 match no
        /// mission unless D.mission is -1. Entries with Z -1 are skipped by all three stage scans,
        /// so they are queued only by direct setDialogue calls.
        /// </summary>
        private void setSpeaker() {
            for(int counter=0; counter<dialNb; counter++) {
                speaker[counter] = new Vector3(-1, -1, -1);
            }
            speaker[0] = new Vector3(1,0,0);
            speaker[1] = new Vector3(0,0,0);
            speaker[2] = new Vector3(0,0,1);
            speaker[3] = new Vector3(1,0,1);
            speaker[4] = new Vector3(1,0,-1);
            speaker[5] = new Vector3(1,0,-1);
            speaker[6] = new Vector3(1,0,-1);
            speaker[7] = new Vector3(0,0,-1);
            speaker[8] = new Vector3(1,0,-1);
            speaker[9] = new Vector3(1,0,2);
            speaker[10] = new Vector3(1,1,0);
            speaker[11] = new Vector3(5,1,0);
            speaker[12] = new Vector3(4,1,0);
            speaker[13] = new Vector3(0,1,1);
            speaker[14] = new Vector3(1,1,-1);
            speaker[15] = new Vector3(5,1,-1);
            speaker[16] = new Vector3(0,1,2);
            speaker[17] = new Vector3(1,1,2);
            speaker[18] = new Vector3(1,2,0);
            speaker[19] = new Vector3(0,2,0);
            speaker[20] = new Vector3(1,2,1);
            speaker[21] = new Vector3(1,2,-1);
            speaker[22] = new Vector3(0,2,2);
            speaker[23] = new Vector3(-1,3,0);
            speaker[24] = new Vector3(0,3,0);
            speaker[25] = new Vector3(1,3,0);
            speaker[26] = new Vector3(2,3,1);
            speaker[27] = new Vector3(1,3,1);
            speaker[28] = new Vector3(0,3,2);
            speaker[29] = new Vector3(7,3,2);
            speaker[30] = new Vector3(1,3,2);
            speaker[31] = new Vector3(0,3,2);
            speaker[32] = new Vector3(0,4,0);
            speaker[33] = new Vector3(4,4,0);
            speaker[34] = new Vector3(4,4,2);
            speaker[35] = new Vector3(0,4,2);
            speaker[36] = new Vector3(0,5,0);
            speaker[37] = new Vector3(4,5,0);
            speaker[38] = new Vector3(0,5,1);
            speaker[39] = new Vector3(2,5,1);
            speaker[40] = new Vector3(2,5,2);
            speaker[41] = new Vector3(4,5,2);
            speaker[42] = new Vector3(1,6,0);
            speaker[43] = new Vector3(0,6,0);
            speaker[44] = new Vector3(6,6,1);
            speaker[45] = new Vector3(0,6,1);
            speaker[46] = new Vector3(6,6,2);
            speaker[47] = new Vector3(1,6,2);
            speaker[48] = new Vector3(0,6,2);
            speaker[49] = new Vector3(7,7,0);
            speaker[50] = new Vector3(0,7,0);
            speaker[51] = new Vector3(5,7,1);
            speaker[52] = new Vector3(0,7,2);
            speaker[53] = new Vector3(0,7,2);
            speaker[54] = new Vector3(5,7,2);
            speaker[55] = new Vector3(0,8,0);
            speaker[56] = new Vector3(2,8,0);
            speaker[57] = new Vector3(1,8,2);
            speaker[58] = new Vector3(2,8,2);
            speaker[59] = new Vector3(0,8,2);
            speaker[60] = new Vector3(2,8,2);
            speaker[61] = new Vector3(0,9,0);
            speaker[62] = new Vector3(6,9,1);
            speaker[63] = new Vector3(7,9,1);
            speaker[64] = new Vector3(0,9,2);
            speaker[65] = new Vector3(6,9,2);
            speaker[66] = new Vector3(0,9,2);
            speaker[67] = new Vector3(6,9,2);
            speaker[68] = new Vector3(0,9,2);
            speaker[69] = new Vector3(1,9,2);
            speaker[70] = new Vector3(-1,10,0);
            speaker[71] = new Vector3(1,10,0);
            speaker[72] = new Vector3(2,10,1);
            speaker[73] = new Vector3(0,10,1);
            speaker[74] = new Vector3(5,10,1);
            speaker[75] = new Vector3(7,10,2);
            speaker[76] = new Vector3(4,10,2);
            speaker[77] = new Vector3(0,10,2);
        }
    }
}
