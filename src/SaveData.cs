/*
 * Holds the persistent game state in static fields: per-slot scenario and goodwill, high-score
 * tables, ten replay slots and the button assignment. Init sets defaults. Save writes the fields
 * in a fixed order, and Load checks the version and reads them back in that same order. Any field
 * added to one must therefore be added at the same point in the other, and DATA_VERSION raised. No
 * lengths or counts are stored; every array size comes from the constants.
 */
using System;
using System.Collections.Generic;
using Microsoft.Xna.Framework;
using System.IO;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;

namespace JewelryMaster
{
    public class SaveData
    {
        /// <summary>
        /// Save writes this value first. Load rejects any stream whose first int differs, before it
        /// changes any field.
        /// </summary>
        public const int DATA_VERSION = 2;
        public struct KeyConfig
        {
            public Buttons mRightRot;
            public Buttons mLeftRot;
            public Buttons mMove;
        }

        public struct Record
        {
            public int mScore;
            public int mLevel;
        }

        public struct Replay
        {
            public bool mEnable;
            public bool mLock;
            public GameMode mMode;
            public GameRule mRule;
            public DateTime mTimeStamp;
            public int mScore;
            public int mLevel;
            public int mRandSeed;
            public ScenarioID mScenario;
            public int mGoodWill;
            /// <summary>
            /// Saved raw with no length prefix and read back as exactly REPLAY_LENGTH bytes. It
            /// must hold that many bytes when Save runs, or every later field in the stream shifts.
            /// </summary>
            public byte[] mInputData;
        }

        public static ScenarioID [] mScenario = new ScenarioID[3];
        public static int [] mGoodWill = new int[3];
        public const int RECORD_NUM = 5;
        public static Record[,] mRecord = new Record[3, RECORD_NUM];

        public static readonly int REPLAY_NUM = 10;
        /// <summary>
        /// Each replay slot takes 1+1+4+4+8+4+4+4+4+4+72000 = 72038 bytes, so the ten slots make
        /// 720380 bytes, nearly the whole file.
        /// </summary>
        public static readonly int REPLAY_LENGTH = 72000;
        public static List<Replay> mReplayList = new List<Replay>(REPLAY_NUM);
        public static KeyConfig mKeyConfig=new KeyConfig();

        /// <summary>
        /// Resets the replays to REPLAY_NUM empty slots, each with a zero-filled input buffer, and
        /// sets the default buttons. Scores, scenarios and goodwill are left unchanged.
        /// </summary>
        public static void Init()
        {
            // replay
            mReplayList.Clear();
            for (int i = 0; i < REPLAY_NUM; i++)
            {
                Replay rep = new Replay();
                rep.mInputData = new byte[REPLAY_LENGTH];
                mReplayList.Add(rep);
            }

            // config
            mKeyConfig.mRightRot = Buttons.B;
            mKeyConfig.mLeftRot = Buttons.A;
            // Buttons is a flag enum, so mMove holds both movement bits at once (the D-pad and the
            // left stick, as Input.CreateGameInput reads them) and is saved as one int.
            mKeyConfig.mMove = Buttons.LeftStick | Buttons.RightStick;
        }

        /// <summary>
        /// Returns false with nothing changed when the version does not match. Otherwise it fills
        /// every static field from the stream in Save's order and returns true.
        /// </summary>
        public static bool Load(BinaryReader br)
        {
            int dataVersion;

            // ヘッダ
            dataVersion = br.ReadInt32();
            if (dataVersion != DATA_VERSION)
                return false;

            for (int i = 0; i < 3; i++)
            {
                mScenario[i] = (ScenarioID)br.ReadInt32();
                mGoodWill[i] = br.ReadInt32();
            }

            // hiscore
            for (int j = 0; j < 3; j++)
            {
                // The literal 5 matches RECORD_NUM, the second dimension of mRecord.
                for (int i = 0; i < 5; i++)
                {
                    mRecord[j, i].mScore = br.ReadInt32();
                    mRecord[j, i].mLevel = br.ReadInt32();
                }
            }

            // replay
            mReplayList.Clear();
            for (int i = 0; i < REPLAY_NUM; i++)
            {
                Replay rep = new Replay();
                rep.mInputData = new byte[REPLAY_LENGTH];

                rep.mEnable = br.ReadBoolean();
                rep.mLock = br.ReadBoolean();
                rep.mMode = (GameMode)br.ReadInt32();
                rep.mRule = (GameRule)br.ReadInt32();
                // rep.mTimeStamp starts as the default DateTime of zero ticks, so adding the saved
                // ticks rebuilds the stored value. The DateTime Kind is not saved.
                rep.mTimeStamp = rep.mTimeStamp.AddTicks(br.ReadInt64());
                rep.mScore = br.ReadInt32();
                rep.mLevel = br.ReadInt32();
                rep.mRandSeed = br.ReadInt32();
                rep.mScenario = (ScenarioID)br.ReadInt32();
                rep.mGoodWill = br.ReadInt32();
                rep.mInputData = br.ReadBytes(REPLAY_LENGTH);
 
                mReplayList.Add(rep);
            }

            // config
            mKeyConfig.mRightRot = (Buttons)br.ReadInt32();
            mKeyConfig.mLeftRot = (Buttons)br.ReadInt32();
            mKeyConfig.mMove = (Buttons)br.ReadInt32();

            return true;
        }

        /// <summary>
        /// mReplayList must hold at least REPLAY_NUM entries, as Init or Load leaves it.
        /// </summary>
        public static void Save(BinaryWriter bw)
        {
            // ヘッダ
            bw.Write(DATA_VERSION);

            for (int i = 0; i < 3; i++)
            {
                bw.Write((int)mScenario[i]);
                bw.Write(mGoodWill[i]);
            }

            // hiscore
            for (int j = 0; j < 3; j++)
            {
                for (int i = 0; i < 5; i++)
                {
                    bw.Write(mRecord[j, i].mScore);
                    bw.Write(mRecord[j, i].mLevel);
                }
            }

            // replay
            for (int i = 0; i < REPLAY_NUM; i++)
            {
                Replay rep = mReplayList[i];
                bw.Write(rep.mEnable);
                bw.Write(rep.mLock);
                bw.Write((int)rep.mMode);
                bw.Write((int)rep.mRule);
                bw.Write(rep.mTimeStamp.Ticks);
                bw.Write(rep.mScore);
                bw.Write(rep.mLevel);
                bw.Write(rep.mRandSeed);
                bw.Write((int)rep.mScenario);
                bw.Write(rep.mGoodWill);
                bw.Write(rep.mInputData);
            }

            // config
            bw.Write((int)mKeyConfig.mRightRot);
            bw.Write((int)mKeyConfig.mLeftRot);
            bw.Write((int)mKeyConfig.mMove);

            // Seek(0, Current) returns the current position without moving it, so the stream must
            // be seekable. When writing starts at offset zero this is 4 + 24 + 120 + 720380 + 12 =
            // 720540 bytes.
            Console.WriteLine("SaveDataSize: {0}", bw.Seek(0, SeekOrigin.Current));
        }
    }
}
