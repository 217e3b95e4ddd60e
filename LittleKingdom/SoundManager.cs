/*
 * Plays five background songs in a random order and seven sound effects, whose index is the one
 * passed to playSound. update times the current song against G.secondes, fading the volume in over
 * its first five seconds and out over its last five. At the end it picks a different song. load
 * must run before update or playSound, since both index the loaded arrays. Music and effects only
 * play when the save settings allow them.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;

namespace LittleKingdom
{
    class SoundManager
    {
        Data D; Game1 G;
        public int songNum;
        Song[] song;
        MediaLibrary sampleMediaLibrary;
        SoundEffect[] Fx;

        /// <summary>
        /// Whole-second time at which the current song began. update measures the fades from it.
        /// </summary>
        int musicStart;
        /// <summary>
        /// chooseMusic only starts a song while this is false.
        /// </summary>
        bool playing;

        int musicNb = 5;

        public SoundManager(Game1 G,Data D)
        {
            this.G = G;
            this.D = D;
            song = new Song[musicNb];
            sampleMediaLibrary = new MediaLibrary();
            MediaPlayer.Volume =0.75f;
            Fx = new SoundEffect[7];
        }

        internal void load(ContentManager content)
        {
            song[0] = content.Load<Song>("music/Folk Round");
            song[1] = content.Load<Song>("music/Finding the Balance");
            song[2] = content.Load<Song>("music/Chee Zee Cave");
            song[3] = content.Load<Song>("music/Mighty and Meek");
            song[4] = content.Load<Song>("music/Skye Cuillin");

            Fx[0] = content.Load<SoundEffect>("music/sound/bow");
            Fx[1] = content.Load<SoundEffect>("music/sound/attack");
            Fx[2] = content.Load<SoundEffect>("music/sound/putTrap");
            Fx[3] = content.Load<SoundEffect>("music/sound/healing");
            Fx[4] = content.Load<SoundEffect>("music/sound/boom");
            Fx[5] = content.Load<SoundEffect>("music/sound/trap");
            Fx[6] = content.Load<SoundEffect>("music/sound/sleep");
        }

        internal void update()
        {
            int time = (int)(G.secondes - musicStart);
            if (time < 5)
            {
                // The volume rises from 0.15 at second 0 to 0.75 at second 4, which matches the
                // starting volume set in the constructor.
                float vol = 0.15f * (time + 1);
                if (MediaPlayer.Volume != vol) MediaPlayer.Volume =vol;
            }
            int max = (int)song[songNum].Duration.TotalSeconds;
            if (time >= max-5 && time < max)
            {
                // The fade mirrors the fade-in: five seconds before the end the volume is 0.75,
                // and it drops to 0.15 in the last second.
                float vol = 0.15f * (max - time);
                if (MediaPlayer.Volume != vol) MediaPlayer.Volume = vol;
            }
            // Once the song's duration has passed, playing is cleared so that chooseMusic will
            // start another song.
            if (time >= max)
            {
                playing = false;
                chooseMusic();
            }
        }

        public void stopMusic()
        {
            MediaPlayer.Stop();
            playing = false;
        }

        internal void playMusic(int num)
        {
            if (G.getSaveManager().getMusic())
            {
                musicStart = (int)G.secondes;
                MediaPlayer.Play(song[songNum]);
                playing = true;
            }
        }

        internal void playSound(int num)
        {
            if (G.getSaveManager().getSound()) Fx[num].Play();
        }

        internal void chooseMusic()
        {
            if (!playing)
            {
                int num = D.getRandom().Next(musicNb);
                while (songNum == num) num = D.getRandom().Next(musicNb);
                songNum = num;
                playMusic(songNum);
            }
        }

        internal void pauseMusic()
        {
            MediaPlayer.Pause();
        }

        internal void resumeMusic()
        {
            MediaPlayer.Resume();
        }
    }
}
