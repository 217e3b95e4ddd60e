/*
 * Runs the game loop: FirstInit sets the map size and builds the shared data, drawing, control,
 * menu and save objects, and it must be called before Run because LoadContent loads content
 * through DDraw and D. Each frame, Update adds up elapsed time and, about every 16 ms, polls
 * buttons, updates sound and advances the world when not in a menu or paused. Draw sends output to
 * the menu screen, a single full view or a four-way split view, based on the public flags inMenu,
 * splitScreen and playerNb. The system guide overlay pauses play and music, and storage selection,
 * the marketplace and message composing all go through the guide and signed-in gamer profiles.
 */
#region Using Statements
using System;
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Audio;
using Microsoft.Xna.Framework.Content;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Media;
using Microsoft.Xna.Framework.Storage;
#endregion

namespace LittleKingdom
{
    /// <summary>
    /// This is the main type for your game
    /// </summary>
    public class Game1 : Microsoft.Xna.Framework.Game
    {
        SpriteBatch batch;
        Data D;
        DataDraw DDraw;
        GameControl GControl;
        SaveManager SM;
        Menu M;

        /// <summary>
        /// elapsedTime collects milliseconds since the last logic tick, and timer is the 16 ms
        /// threshold, so logic runs at most about 60 times a second.
        /// </summary>
        float elapsedTime = 0;
        int timer = 16;

        /// <summary>
        /// slow counts ticks only while unpaused, and secondes adds up elapsed seconds on every
        /// tick, paused or not.
        /// </summary>
        public int slow = 0;
        public float secondes = 0;

        Viewport menuViewport;
        /// <summary>
        /// One viewport per player slot, each either a screen quarter or the whole screen;
        /// menuViewport is the full back buffer captured in LoadContent.
        /// </summary>
        Viewport[] viewport = new Viewport[4];
        public bool splitScreen = false;
        public float viewportScale = 1;

        public bool generateMap = true;
        public bool pause = false;
        public bool inMenu = true;

        public bool endGame = false;

        public String gameName = "Little Strategy";
        public bool victory = false;

        public float masterScale = 1;

        //Achat, information
        public bool market = false;
        public bool inGuide = false;

        public Vector2 decalage = new Vector2();

        public int playerNb = 0;
        public Point mapSize = new Point();
        public Point caseSize = new Point();

        public bool started = false;

        public bool trial = false;

        /// <summary>
        /// Asks for an 800×600 back buffer, whose size becomes menuViewport and sets every viewport
        /// size.
        /// </summary>
        public Game1()
        {
            GraphicsDeviceManager graphics = new GraphicsDeviceManager(this);
            graphics.PreferredBackBufferWidth = 800;
            graphics.PreferredBackBufferHeight = 600;
            graphics.ApplyChanges();
            Content.RootDirectory = "Content";

            viewport = new Viewport[4];

            Window.Title = gameName;
        }

        /// <summary>
        /// Data is built first because every other object takes it, and the map is 21×21 cells of
        /// 32×24 pixels.
        /// </summary>
        internal void FirstInit()
        {

            mapSize = new Point(21, 21);
            caseSize = new Point(32, 24);

            D = new Data(this);
            DDraw = new DataDraw(this, D);
            GControl = new GameControl(this, D);
            M = new Menu(this, D);
            SM = new SaveManager(this, D);
        }

        /// <summary>
        /// Allows the game to perform any initialization it needs to before starting to run.
        /// This is where it can query for any required services and load any non-graphic
        /// related content.  Calling base.Initialize will enumerate through any components
        /// and initialize them as well.
        /// </summary>
        protected override void Initialize()
        {
            base.Initialize();
        }

        /// <summary>
        /// LoadContent will be called once per game and is the place to load
        /// all of your content.
        /// </summary>
        protected override void LoadContent()
        {
            // Create a new SpriteBatch, which can be used to draw textures.
            batch = new SpriteBatch(GraphicsDevice);
            // setViewPortSize divides this captured size, so it must be read first.
            menuViewport = GraphicsDevice.Viewport;
            setViewPortSize();

            DDraw.Load(Content);
            D.load(Content);
        }

        /// <summary>
        /// With split screen on and playerNb not 1, an 800×600 screen gives four 400×300 quarters
        /// at (0,0), (400,0), (0,300) and (400,300), with scale 0.5. Otherwise every slot fills the
        /// whole screen at scale 1.
        /// </summary>
        public void setViewPortSize()
        {
            if (playerNb != 1 && splitScreen)
            {
                //On split l'écran en 4, 2 lignes et colonnes
                for (int i = 0; i < 4; i++)
                {
                    viewport[i].Width = menuViewport.Width / 2;
                    viewport[i].Height = menuViewport.Height / 2;
                }
                viewport[1].X = menuViewport.Width / 2;

                viewport[2].Y = menuViewport.Height / 2;

                viewport[3].X = menuViewport.Width / 2;
                viewport[3].Y = menuViewport.Height / 2;
                viewportScale = 0.5f;
            }
            else
            {
                //Un seul écran, la résolution du joueur
                for (int i = 0; i < 4; i++)
                {
                    viewport[i].Width = menuViewport.Width;
                    viewport[i].Height = menuViewport.Height;
                    viewport[i].X = 0;
                    viewport[i].Y = 0;
                }
                viewportScale = 1;
            }
            // In a menu the scale is forced back to 1, whatever the layout.
            if (inMenu)
            {
                viewportScale = 1;
            }
        }

        /// <summary>
        /// UnloadContent will be called once per game and is the place to unload
        /// all content.
        /// </summary>
        protected override void UnloadContent()
        {
        }

        /// <summary>
        /// Allows the game to run logic such as updating the world,
        /// checking for collisions, gathering input, and playing audio.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Update(GameTime gameTime)
        {
            trial = Guide.IsTrialMode;

            // While the guide is open, the game is paused and music stops. When it closes, music
            // resumes but only menus unpause, so a game in progress stays paused.
            if (Guide.IsVisible)
            {
                inGuide = true;
                pause = true;
                D.getSoundManager().pauseMusic();
            }
            else if (inGuide)
            {
                inGuide = false;
                D.getSoundManager().resumeMusic();
                if (inMenu)
                {
                    pause = false;
                }
            }

            // ElapsedGameTime.Milliseconds is the whole-millisecond part. At 60 fps each frame
            // adds 16 and ticks at once; with 8 ms frames a tick comes every second frame.
            elapsedTime += gameTime.ElapsedGameTime.Milliseconds;

            if (elapsedTime >= timer)
            {
                D.getSoundManager().update();

                // elapsedTime is a float, so this is real division: 16 gives 0.016 seconds.
                secondes += elapsedTime / 1000;
                elapsedTime = 0;

                // Buttons are checked on every tick, even when paused or in a menu.
                GControl.checkButton();

                if (!pause)
                {
                    slow++;
                }
                if (!D.finish)
                {
                    // While the game is not finished, slow goes back to 0 each time it reaches a
                    // multiple of 60, which keeps it in 0..59.
                    if (slow % 60 == 0)
                    {
                        slow %= 60;
                    }
                    if (!inMenu)
                    {
                        if (!pause)
                        {
                            D.update();
                        }
                    }
                }
            }
            base.Update(gameTime);
        }

        /// <summary>
        /// This is called when the game should draw itself.
        /// </summary>
        /// <param name="gameTime">Provides a snapshot of timing values.</param>
        protected override void Draw(GameTime gameTime)
        {
            // Immediate mode draws sprites as they are submitted, so one Begin/End pair can span
            // the viewport changes below, with each draw landing in the viewport set at that
            // moment.
            batch.Begin(SpriteSortMode.Immediate, BlendState.AlphaBlend);

            if (inMenu)
            {
                // Before setStarted(true), the menu screen shows the logo, and after it the menu.
                GraphicsDevice.Viewport = menuViewport;
                GraphicsDevice.Clear(Color.CornflowerBlue);
                if (!started)
                {
                    DDraw.DrawLogo(batch);
                }
                else
                {
                    DDraw.DrawMenu(batch);
                }
            }
            else if (splitScreen && playerNb > 1)
            {
                drawSplitScreen(batch);
            }
            else
            {
                drawSingleScreen(batch);
            }

            batch.End();

            base.Draw(gameTime);
        }

        /// <summary>
        /// Draws the shared base once, then each active player's layer in slot order, then dialogue
        /// on top.
        /// </summary>
        private void drawSingleScreen(SpriteBatch batch)
        {
            GraphicsDevice.Viewport = viewport[0];
            GraphicsDevice.Clear(Color.CornflowerBlue);

            DDraw.DrawBase(batch);

            for (int i = 0; i < 4; i++)
            {
                if (D.isPlaying(i))
                {
                    DDraw.Draw(batch, i);
                }
            }
            DDraw.drawDialogue(batch);
        }

        /// <summary>
        /// Each quarter is cleared on its own; slots with no active player get drawAndreil in place
        /// of a player view.
        /// </summary>
        private void drawSplitScreen(SpriteBatch batch)
        {
            for (int i = 0; i < 4; i++)
            {
                if (D.isPlaying(i))
                {
                    GraphicsDevice.Viewport = viewport[i];
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                    DDraw.Draw(batch, i);
                }
                else
                {
                    GraphicsDevice.Viewport = viewport[i];
                    GraphicsDevice.Clear(Color.CornflowerBlue);
                    DDraw.drawAndreil(batch);
                }
            }
        }
        /// <summary>
        /// Gestion du menu
        /// </summary>
        /// <returns></returns>
        internal Menu getMenu()
        {
            return M;
        }

        public bool isStarted()
        {
            return started;
        }

        /// <summary>
        /// Starting also opens the storage device selector, which leads to a save load.
        /// </summary>
        public void setStarted(bool ok)
        {
            started = ok;
            searchDevice();
        }

        /// <summary>
        /// SM.search stops a second selector from opening while one is pending, and
        /// BeginShowSelector cannot open while the guide is already visible.
        /// </summary>
        public void searchDevice()
        {
            if (!Guide.IsVisible && !SM.search)
            {
                SM.search = true;
                StorageDevice.BeginShowSelector(foundDevice, null);
            }
        }

        /// <summary>
        /// Storage selector callback: it stores the chosen device and calls SM.charger(false), then
        /// always clears SM.search so a later search can start.
        /// </summary>
        private void foundDevice(IAsyncResult r)
        {
            if (r.IsCompleted)
            {
                SM.device = StorageDevice.EndShowSelector(r);
                SM.charger(false);
            }
            SM.search = false;
        }

        public bool isLogged(PlayerIndex player)
        {
            SignedInGamer gamer = SignedInGamer.SignedInGamers[player];
            if (gamer == null)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// A purchase needs a gamer signed in on that controller and to Xbox LIVE, and the profile
        /// must allow buying content.
        /// </summary>
        public static bool CanPlayerBuyGame(PlayerIndex player)
        {
            // Check if there is a signed in gamer for this player number
            SignedInGamer gamer = SignedInGamer.SignedInGamers[player];
            if (gamer == null)
            {
                // No player signed in for this controller
                return false;
            }

            // Check if the gamer is signed in to Xbox LIVE
            if (!gamer.IsSignedInToLive)
            {
                // No, not signed in to Live
                return false;
            }

            return gamer.Privileges.AllowPurchaseContent;
        }

        /// <summary>
        /// player is a slot index, turned into a controller index through GControl.playerNum. If
        /// buying isn't allowed, a one-pane online-only sign-in is shown, but only when the guide
        /// is free.
        /// </summary>
        internal void launchMarket(int player)
        {
            if (CanPlayerBuyGame(GControl.playerNum[player]) && !Guide.IsVisible)
            {
                Guide.ShowMarketplace(GControl.playerNum[player]);
            }
            else
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, true);
                }
            }
        }

        internal SaveManager getSaveManager()
        {
            return SM;
        }

        /// <summary>
        /// Removing the last player during a game makes that slot the only player again before
        /// ending the game. When split screen drops to one player, the viewports go back to full
        /// screen; for example, two players with one quitting leaves one full-screen view.
        /// </summary>
        public void deletePlayer(int player)
        {
            D.setPlaying(player, false);
            playerNb--;
            if (playerNb == 0 && !inMenu)
            {
                setSinglePlayer(player);
                D.endGame();
            }
            pause = false;
            if (playerNb == 1 && splitScreen)
            {
                setViewPortSize();
            }
        }

        /// <summary>
        /// Clears all four slots, then marks only the given one as playing.
        /// </summary>
        internal void setSinglePlayer(int player)
        {
            for (int i = 0; i < 4; i++)
            {
                D.setPlaying(i, false);
            }
            D.setPlaying(player, true);
            playerNb = 1;
        }

        /// <summary>
        /// Opens message composing for a signed-in gamer, or else asks for a sign-in when the guide
        /// is free.
        /// </summary>
        internal void compose(int player)
        {
            if (isLogged(GControl.playerNum[player]) && !Guide.IsVisible)
            {
                ShowCompose(player);
            }
            else
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, true);
                }
            }
        }

        /// <summary>
        /// The message body is texts 59 and 60 joined by a newline, with no preset recipients. Any
        /// exception, such as a gamer signing out in between, is swallowed.
        /// </summary>
        private void ShowCompose(int player)
        {
            try
            {
                String mails = D.getTexte().getTexte(59);
                String message = D.getTexte().getTexte(60);
                SignedInGamer gamer = SignedInGamer.SignedInGamers[GControl.playerNum[player]];

                if (gamer.Privileges.AllowCommunication != GamerPrivilegeSetting.Blocked)
                {
                    Guide.ShowComposeMessage(GControl.playerNum[player], mails + "\n" + message, null);
                }
            }
            catch
            {
            }
        }

        internal void composeToAll(int player)
        {
            if (isLogged(GControl.playerNum[player]) && !Guide.IsVisible)
            {
                ShowComposeToAll(player);
            }
            else
            {
                if (!Guide.IsVisible)
                {
                    Guide.ShowSignIn(1, true);
                }
            }
        }


        /// <summary>
        /// Same as ShowCompose, but the gamer's friends list is preset as the recipients.
        /// </summary>
        private void ShowComposeToAll(int player)
        {
            try
            {
                String mails = D.getTexte().getTexte(59);
                String message = D.getTexte().getTexte(60);
                SignedInGamer gamer = SignedInGamer.SignedInGamers[GControl.playerNum[player]];

                if (gamer.Privileges.AllowCommunication != GamerPrivilegeSetting.Blocked)
                {
                    FriendCollection list = gamer.GetFriends();

                    Guide.ShowComposeMessage(GControl.playerNum[player], mails + "\n" + message, list);
                }
            }
            catch
            {
            }
        }
    }
}
