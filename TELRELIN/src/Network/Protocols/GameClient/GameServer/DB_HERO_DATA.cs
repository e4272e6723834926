namespace TELRELIN.Network.Protocols.GameClient.GameServer
{
    public class DB_HERO_DATA
    {
        /// <summary>Bits of uFlag.</summary>
        [System.Flags]
        public enum FLAG : uint
        {
            LOCK = 1,
            MAIN_HERO = 2,
            ADVANTURE = 4,
            /// <summary>The four PvP team positions (MyDefine._BATTLE_POS1_*).</summary>
            PVP_TEAM = 1920,
            GUILD_TEAM = 2048,
            CHAMPION_TEAM = 4096,
            PC_TEAM = 8192,
        }

        public const uint LOCK = (uint)FLAG.LOCK;

        public long lUniqID;
        public int nLevel;
        /// <summary>Login ID of the owner.</summary>
        public long lAccID;
        public long lExp;
        public uint uFlag;
        public uint uXID;
        public long lDeleteTime;
        public uint uGP;
        public uint uWeapon;
        public uint uWReinHP;
        public uint uWReinATK;
        public uint uWReinDEF;
        public uint uWReinCRIT;
        public uint uArmor;
        public uint uAReinHP;
        public uint uAReinATK;
        public uint uAReinDEF;
        public uint uAReinCRIT;
        public uint uSPNameXID;
        /// <summary>HP left in the current PvE run: 0 defeated, -1 full.</summary>
        public int iPvE_HP = -1;

        public bool IsLock() { return (uFlag & (uint)FLAG.LOCK) != 0; }
        public bool IsMainHero() { return (uFlag & (uint)FLAG.MAIN_HERO) != 0; }
        public bool IsAdvanture() { return (uFlag & (uint)FLAG.ADVANTURE) != 0; }
        public bool IsPvPTeam() { return (uFlag & (uint)FLAG.PVP_TEAM) != 0; }

        /// <summary>A hero can be fired only when it is not locked, not the main hero, not away and in no team.</summary>
        public bool CanFire()
        {
            const uint busy = (uint)(FLAG.LOCK | FLAG.MAIN_HERO | FLAG.ADVANTURE | FLAG.PVP_TEAM | FLAG.GUILD_TEAM | FLAG.CHAMPION_TEAM | FLAG.PC_TEAM);
            return (uFlag & busy) == 0;
        }
    }
}
