/*
 * Holds the per-game counters and settings shared through Global.mGameParam. Init resets a run.
 * Move steps the parts and speed tables, clears the fall, lock and combo counters and raises the
 * level with periodic level-ups. PunishCheck switches the speed table once after a play-time
 * threshold. Block reads mFallTime, mLockTime, mPunished and mNextFlip from here.
 */
using Microsoft.Xna.Framework;
using Microsoft.Xna.Framework.Graphics;
using Microsoft.Xna.Framework.Input;
using Microsoft.Xna.Framework.Storage;
using Microsoft.Xna.Framework.GamerServices;

namespace JewelryMaster
{
    class GameParameter
    {
        // スコア
        public int mScore;
        // コンボ
        public int mCombo;
        // 合計消失ジュエル数
        public int mJewel;
        // 現在のレベル
        public int mLevel;
        // 次のレベル
        public int mNextLevel;
        // クリアレベル
        public int mClearLevel;

        // ゲーム経過時間
        public int mPlayTime;
        public int mBorderTime;
        // 次の出現が左右反転するか
        public bool mNextFlip;
        // ペナルティ発生フラグ
        public bool mPunished;

        // 開始時の女神度
        public int mStartGoodWill;
        // 女神度（-100 ～ 100）
        public int mGoodWill;
        // 使用シナリオ
        public ScenarioID mScenario;
        public bool mSecretScenario;

        // 乱数生成シード
        public int mRandSeed;

        // リプレイ中か
        public bool mReplay;
        // リプレイデータ
        public byte[] mInputData;
        public int mInputIdx;

        // パーツ出現テーブル
        public PartsParamTable mPartsTable;
        // 落下速度テーブル
        public SpeedParamTable mSpeedTable;
        // 滞空時間
        public int mFallTime;
        // 固定待ち時間
        public int mLockTime;

        public int mSeFlag;

        public GameParameter()
        {
            mPartsTable = new PartsParamTable();
            mSpeedTable = new SpeedParamTable();
            
            Init();
        }

        public void Init()
        {
            mScore = 0;
            mJewel = 0;
            mCombo = 0;
            mLevel = 0;
            mNextLevel = 100;
            // Trial mode caps the run at level 200 and the full game at 999.
            mClearLevel = Guide.IsTrialMode ? 200 : 999;
            mPlayTime = 0;
            mBorderTime = 0;
            mNextFlip = false;
            mPunished = false;
            mSecretScenario = false;
            mInputData = new byte[SaveData.REPLAY_LENGTH];
            mInputIdx = 0;
            mPartsTable.Init();
            mSpeedTable.Init();
        }

        public void Move()
        {
            // パラメータテーブル移動
            mPartsTable.Move(mLevel);
            // Both tables receive the level as it stood before this call's increment.
            mSpeedTable.Move(mLevel);

            mFallTime = 0;
            mLockTime = 0;
            mCombo = 0;

            // The level stops one below mClearLevel, so with 200 it stays at 199.
            if (mLevel + 1 < mClearLevel)
            {
                mLevel++;
            }

            // Level-ups fire at 100, 200 and so on up to 900; after 900, mNextLevel becomes 0,
            // which turns this check off. Each level-up charges a time penalty for the play time
            // since the previous one.
            if (mNextLevel > 0 && mLevel >= mNextLevel)
            {
                Global.audioManager.PlaySE("se_levelup");
                GoodWillCtrl.TimePenalty(mPlayTime - mBorderTime);
                mBorderTime = mPlayTime;
                if (mNextLevel < 900)
                {
                    mNextLevel += 100;
                }
                else
                {
                    mNextLevel = 0;
                }
            }
        }

        public void PunishCheck()
        {
            if (mPunished) return;
            if (mPlayTime < 68400) return;

            // This runs once: afterwards mPunished short-circuits later calls and also stops
            // Block.Make from producing stones.
            mSpeedTable.Punish();

            mPunished = true;
        }
    }
}
