namespace NordaVo
{
    public class CCommander
    {
        /// <summary>
        /// money that the player has
        /// </summary>
        public int money;
        /// <summary>
        /// this higher the score, the better the player is doing
        /// </summary>
        public int score;

        private int myLives = 20;
        /// <summary>
        /// number of lives the player has left
        /// </summary>
        public int Lives
        {
            get { return myLives; }
            // Lives never drop below zero.
            set
            {
                myLives = value;
                if (myLives <= 0)
                {
                    myLives = 0;
                    // Running out of lives in the final wave counts as a win, since that wave is
                    // the scored endurance round.
                    if (CGame.instance.CurrentWaveIndex == CGame.instance.waves.Length - 1)
                        CGame.instance.GamePhase = CGame.EGamePhase.won;
                    else
                        CGame.instance.GamePhase = CGame.EGamePhase.lost;
                }
            }
        }
    }
}
