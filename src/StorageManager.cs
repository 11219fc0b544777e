/*
 * Drives loading and saving of one save file through a chain of Guide prompts, stepping one state
 * per call from a per-frame loop. A caller starts with LoadBegin or SaveBegin and then polls
 * LoadUpdate or SaveUpdate until it returns false. The two sequences share a single state field,
 * the chosen StorageDevice and the noSave flag, so a device picked or declined during loading
 * decides what saving does later. The file work runs on a new thread (LoadWork or SaveWork), and
 * that thread writes the final state that the polling loop then sees.
 */
using System;
using Microsoft.Xna.Framework.GamerServices;
using Microsoft.Xna.Framework.Storage;
using System.IO;
using JewelryMaster.MessageList;
using System.Threading;

namespace JewelryMaster
{
    static class StorageManager
    {
        /// <summary>
        /// L_ values are handled only by LoadUpdate and S_ values only by SaveUpdate. Finish ends
        /// both. L_LoadWait and S_SaveWait have no case and only wait for the worker thread to
        /// replace them.
        /// </summary>
        private enum State
        {
            // loading
            L_Begin,
            L_ShowMsgBox_SelectStorage,
            L_WaitMsgBox_SelectStorage,
            L_BeginSelectStorage,
            L_WaitSelectStorage,
            L_ShowMsgBox_AfterNoSave,
            L_WaitMsgBox_AfterNoSave,
            L_LoadBegin,
            L_LoadWait,
            L_ShowMsgBox_StorageNotFound,
            L_WaitMsgBox_StorageNotFound,
            L_ShowMsgBox_Error,
            L_WaitMsgBox_Error,

            // saving
            S_Begin,
            S_ShowMsgBox_StorageNotFound,
            S_WaitMsgBox_StorageNotFound,
            S_ShowMsgBox_AfterNoSave,
            S_WaitMsgBox_AfterNoSave,
            S_BeginSelectStorage,
            S_WaitSelectStorage,
            S_CheckDataExist,
            S_ShowMsgBox_Override,
            S_WaitMsgBox_Override,
            S_SaveBegin,
            S_SaveWait,
            S_ShowMsgBox_Error,
            S_WaitMsgBox_Error,

            Finish
        }

        /// <summary>
        /// Requested from the device selector as the space needed, and also the exact byte length
        /// LoadWork demands of an existing file; a file of any other length is handled as a load
        /// error.
        /// </summary>
        public const int FILE_SIZE = 720540;
        public const int FREE_SPACE = 720540;
        public const int DIRECTORY_CNT = 1;

        public const string CONTAINER_NAME = "JewelryMasterLight SaveData";
        public const string FILE_NAME = "save.dat";

        /// <summary>
        /// Stays null until the player picks a device. It is kept between load and save, so
        /// SaveUpdate skips all prompts while it is still set.
        /// </summary>
        public static StorageDevice mStorageDevice = null;
        /// <summary>
        /// Holds the pending Guide operation between a Show state and its Wait state. The
        /// storage-not-found and error boxes do not store theirs, so their Wait states only poll
        /// Guide.IsVisible.
        /// </summary>
        private static IAsyncResult result;

        /// <summary>
        /// Starts at Finish, so polling either Update before its Begin call returns false at once.
        /// </summary>
        private static State state = State.Finish;

        /// <summary>
        /// Set when the player chooses to go on without saving; it makes SaveUpdate finish
        /// immediately. Only L_Begin clears it.
        /// </summary>
        private static bool noSave;
        public static bool IsNoSave
        {
            get { return noSave; }
        }

        /// <summary>
        /// Set by LoadWork while reading an existing file. Both this flag and mSaving are cleared
        /// when LoadUpdate reaches Finish.
        /// </summary>
        private static bool mLoading;
        public static bool IsLoading
        {
            get { return mLoading; }
        }

        private static bool mSaving;
        public static bool IsSaving
        {
            get { return mSaving; }
        }

        /// <summary>
        /// Only resets the state; all the work happens in later LoadUpdate calls.
        /// </summary>
        public static void LoadBegin()
        {
            state = State.L_Begin;
        }

        /// <summary>
        /// Call once per frame. It returns true while the sequence is still running and false once
        /// it reaches Finish, and each call advances at most one state. If state holds an S_ value,
        /// no case matches and it keeps returning true.
        /// </summary>
        public static bool LoadUpdate(Input input)
        {
            switch (state)
            {
                case State.L_Begin:
                    // Resetting the save data first means that trial mode, a declined prompt or a
                    // failed selection all leave default data in memory.
                    SaveData.Init();

                    noSave = false;

                    if (Guide.IsTrialMode)
                    {
                        state = State.Finish;
                    }
                    else
                    {
                        state = State.L_ShowMsgBox_SelectStorage;
                    }
                    break;

                case State.L_ShowMsgBox_SelectStorage:
                    // Each Guide prompt is opened only while no Guide UI is visible, because the
                    // Guide shows one at a time.
                    if (!Guide.IsVisible)
                    {
                        result = Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M001_Title, Message.M001_Txt,
                            new string[] { Message.Button_Yes, Message.Button_No },
                            0, MessageBoxIcon.Alert, null, null);
                        state = State.L_WaitMsgBox_SelectStorage;
                    }
                    break;

                case State.L_WaitMsgBox_SelectStorage:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        // 0 is Yes and 1 is No. Null means the box was dismissed without a choice:
                        // the sequence finishes with noSave still false and the device null, so
                        // the first SaveUpdate asks again.
                        int? r = Guide.EndShowMessageBox(result);
                        if (r == 0)
                        {
                            state = State.L_BeginSelectStorage;
                        }
                        else if (r == 1)
                        {
                            noSave = true;
                            state = State.Finish;
                        }
                        else if (r == null)
                        {
                            state = State.Finish;
                        }
                    }
                    break;

                case State.L_BeginSelectStorage:
                    if (!Guide.IsVisible)
                    {
                        result = Guide.BeginShowStorageDeviceSelector(input.PlayerIndex, FILE_SIZE, DIRECTORY_CNT, null, null);
                        state = State.L_WaitSelectStorage;
                    }
                    break;

                case State.L_WaitSelectStorage:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        mStorageDevice = Guide.EndShowStorageDeviceSelector(result);

                        // A cancelled selector gives null, which leads to the question of whether
                        // to continue without saving.
                        if (mStorageDevice == null)
                        {
                            state = State.L_ShowMsgBox_AfterNoSave;
                        }
                        else
                        {
                            state = State.L_LoadBegin;
                        }
                    }
                    break;

                case State.L_ShowMsgBox_AfterNoSave:
                    if (!Guide.IsVisible)
                    {
                        // The default button is 1 (No), unlike the first prompt.
                        result = Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M004_Title, Message.M004_Txt,
                            new string[] { Message.Button_Yes, Message.Button_No },
                            1, MessageBoxIcon.Warning, null, null);
                        state = State.L_WaitMsgBox_AfterNoSave;
                    }
                    break;

                case State.L_WaitMsgBox_AfterNoSave:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        int? r = Guide.EndShowMessageBox(result);
                        // 0 confirms going on without saving. Any other answer clears the device.
                        // When this state is reached from the not-found path, the device can be
                        // non-null but disconnected; clearing it makes SaveUpdate ask for a device
                        // again.
                        if (r == 0)
                        {
                            noSave = true;
                        }
                        else
                        {
                            mStorageDevice = null;
                        }
                        state = State.Finish;
                    }
                    break;

                case State.L_LoadBegin:
                    // Checked again because the device can be removed between frames.
                    if (mStorageDevice == null || !mStorageDevice.IsConnected)
                    {
                        state = State.L_ShowMsgBox_StorageNotFound;
                    }
                    else
                    {
                        // 别スレッドで実行
                        Thread.CurrentThread.SetProcessorAffinity(new int[] { 1 });
                        // The worker sets state itself when done; L_LoadWait has no case, so this
                        // loop only returns true until then. It is set before the start, so the
                        // worker's result is not overwritten.
                        state = State.L_LoadWait;
                        Thread th = new Thread(LoadWork);
                        th.Start();
                    }
                    break;

                case State.L_ShowMsgBox_StorageNotFound:
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M002_Title, Message.M002_Txt,
                            new string[] { Message.Button_Ok },
                            0, MessageBoxIcon.Warning, null, null);
                        state = State.L_WaitMsgBox_StorageNotFound;
                    }
                    break;

                case State.L_WaitMsgBox_StorageNotFound:
                    if (!Guide.IsVisible)
                    {
                        // After the player acknowledges, the flow goes on to the question of
                        // whether to continue without saving.
                        state = State.L_ShowMsgBox_AfterNoSave;
                    }
                    break;

                case State.L_ShowMsgBox_Error:
                    if (!Guide.IsVisible)
                    {
                        // Uses the overload without a player index and fills the text with the
                        // signed-in gamer's tag.
                        Guide.BeginShowMessageBox(
                            Message.M003_Title, string.Format(Message.M003_Txt, Global.mGamer.Gamertag),
                            new string[] { Message.Button_Ok },
                            0, MessageBoxIcon.Error, null, null);
                        state = State.L_WaitMsgBox_Error;
                    }
                    break;

                case State.L_WaitMsgBox_Error:
                    if (!Guide.IsVisible)
                    {
                        // The state stays here, so EXIT is requested every frame and LoadUpdate
                        // keeps returning true.
                        Global.nextSceneID = SceneID.EXIT;
                    }
                    break;

                case State.Finish:
                    // Only the load path clears these flags at Finish.
                    mLoading = mSaving = false;
                    return false;
            }
            return true;
        }

        /// <summary>
        /// Runs on the worker thread and ends by setting state. It sets Finish after a load or a
        /// first-time write, or when no connected device exists. It sets StorageNotFound or Error
        /// when any step throws.
        /// </summary>
        private static void LoadWork()
        {
            if (mStorageDevice != null && mStorageDevice.IsConnected)
            {
                try
                {
                    using (StorageContainer c = mStorageDevice.OpenContainer(CONTAINER_NAME))
                    {
                        string fn = Path.Combine(c.Path, FILE_NAME);
                        if (File.Exists(fn) == false)
                        {
                            // A missing file is created from the freshly initialized SaveData, so
                            // the file exists on the next run.
                            if (!Guide.IsTrialMode)
                            {
                                mSaving = true;
                                using FileStream fs = File.Open(fn, FileMode.Create);
                                BinaryWriter bw = new BinaryWriter(fs);

                                SaveData.Save(bw);

                                fs.Close();
                            }
                        }
                        else
                        {
                            mLoading = true;

                            FileInfo fi = new FileInfo(fn);
                            // A file that is even one byte short of FILE_SIZE throws before
                            // anything is read.
                            if (fi.Length != FILE_SIZE)
                            {
                                throw new Exception();
                            }

                            using FileStream fs = File.Open(fn, FileMode.Open);
                            BinaryReader br = new BinaryReader(fs);

                            // A Load result of false is turned into an exception so the catch
                            // below picks the error message.
                            if (!SaveData.Load(br))
                            {
                                throw new Exception();
                            }
                            fs.Close();
                        }
                    }

                    // The device can be removed while the container is open. Checking after it is
                    // closed sends such a removal into the catch as StorageNotFound.
                    if (mStorageDevice.IsConnected == false)
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    // The connection state chooses the message: a disconnected device gives the
                    // not-found path, which leads back to continuing without saving, and anything
                    // else gives the error path, which exits.
                    if (mStorageDevice.IsConnected == false)
                    {
                        state = State.L_ShowMsgBox_StorageNotFound;
                    }
                    else
                    {
                        state = State.L_ShowMsgBox_Error;
                    }
                    return;
                }
            }
            state = State.Finish;
        }

        /// <summary>
        /// Only resets the state; SaveUpdate does the work.
        /// </summary>
        public static void SaveBegin()
        {
            state = State.S_Begin;
        }

        /// <summary>
        /// Same polling contract as LoadUpdate. Reaching Finish here does not clear the flags,
        /// because SaveWork clears mSaving itself.
        /// </summary>
        public static bool SaveUpdate(Input input)
        {
            switch (state)
            {
                case State.S_Begin:
                    // In trial mode, or after the player declined saving, the save is skipped
                    // without a prompt.
                    if (Guide.IsTrialMode || noSave)
                    {
                        state = State.Finish;
                    }
                    else if (mStorageDevice == null)
                    {
                        state = State.S_ShowMsgBox_AfterNoSave;
                    }
                    else
                    {
                        // With a device already chosen, the save goes straight to writing, with no
                        // overwrite question.
                        state = State.S_SaveBegin;
                    }
                    break;

                case State.S_ShowMsgBox_StorageNotFound:
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M002_Title, Message.M002_Txt,
                            new string[] { Message.Button_Ok },
                            0, MessageBoxIcon.Warning, null, null);
                        state = State.S_WaitMsgBox_StorageNotFound;
                    }
                    break;

                case State.S_WaitMsgBox_StorageNotFound:
                    if (!Guide.IsVisible)
                    {
                        // After the player acknowledges, the flow returns to the question of
                        // whether to pick a device or go on without saving.
                        state = State.S_ShowMsgBox_AfterNoSave;
                    }
                    break;

                case State.S_ShowMsgBox_AfterNoSave:
                    if (!Guide.IsVisible)
                    {
                        // The default button is 0 (Yes) here.
                        result = Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M005_Title, Message.M005_Txt,
                            new string[] { Message.Button_Yes, Message.Button_No },
                            0, MessageBoxIcon.Warning, null, null);
                        state = State.S_WaitMsgBox_AfterNoSave;
                    }
                    break;

                case State.S_WaitMsgBox_AfterNoSave:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        int? r = Guide.EndShowMessageBox(result);
                        // No, or dismissing the box, sets noSave, so every later SaveUpdate
                        // finishes at once until the next L_Begin.
                        if (r == 0)
                        {
                            state = State.S_BeginSelectStorage;
                        }
                        else
                        {
                            noSave = true;
                            state = State.Finish;
                        }
                    }
                    break;

                case State.S_BeginSelectStorage:
                    if (!Guide.IsVisible)
                    {
                        result = Guide.BeginShowStorageDeviceSelector(input.PlayerIndex, FILE_SIZE, DIRECTORY_CNT, null, null);
                        state = State.S_WaitSelectStorage;
                    }
                    break;

                case State.S_WaitSelectStorage:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        mStorageDevice = Guide.EndShowStorageDeviceSelector(result);

                        // Cancelling the selector asks the save-or-not question again. The loop
                        // ends only with a device or a No.
                        if (mStorageDevice == null)
                        {
                            state = State.S_ShowMsgBox_AfterNoSave;
                        }
                        else
                        {
                            state = State.S_CheckDataExist;
                        }
                    }
                    break;

                case State.S_CheckDataExist:

                    // Runs on the calling thread. Any exception leaves exists false, so the save
                    // goes ahead without asking about an overwrite.
                    bool exists = false;

                    if (mStorageDevice != null && mStorageDevice.IsConnected)
                    {
                        try
                        {
                            using (StorageContainer c = mStorageDevice.OpenContainer(CONTAINER_NAME))
                            {
                                string fn = Path.Combine(c.Path, FILE_NAME);
                                exists = File.Exists(fn);
                            }
                        }
                        catch
                        {
                        }
                    }

                    if (exists)
                    {
                        state = State.S_ShowMsgBox_Override;
                    }
                    else
                    {
                        state = State.S_SaveBegin;
                    }
                    break;

                case State.S_ShowMsgBox_Override:
                    if (!Guide.IsVisible)
                    {
                        // The default button is 1 (No), so an overwrite needs an explicit Yes.
                        result = Guide.BeginShowMessageBox(input.PlayerIndex,
                            Message.M006_Title, Message.M006_Txt,
                            new string[] { Message.Button_Yes, Message.Button_No },
                            1, MessageBoxIcon.Warning, null, null);
                        state = State.S_WaitMsgBox_Override;
                    }
                    break;

                case State.S_WaitMsgBox_Override:
                    if (!Guide.IsVisible && result.IsCompleted)
                    {
                        int? r = Guide.EndShowMessageBox(result);
                        if (r == 0)
                        {
                            state = State.S_SaveBegin;
                        }
                        else
                        {
                            // Declining the overwrite returns to the device question, where the
                            // player can pick another device or give up saving.
                            state = State.S_ShowMsgBox_AfterNoSave;
                        }
                    }
                    break;


                case State.S_SaveBegin:
                    // Checked again because the device can be removed after it was selected.
                    if (mStorageDevice == null || !mStorageDevice.IsConnected)
                    {
                        state = State.S_ShowMsgBox_StorageNotFound;
                    }
                    else
                    {
                        // 別スレッドで実行
                        Thread.CurrentThread.SetProcessorAffinity(new int[] { 1 });
                        // The state is set before the thread starts, so the worker's final state
                        // is not overwritten by this line.
                        state = State.S_SaveWait;
                        Thread th = new Thread(SaveWork);
                        th.Start();
                    }
                    break;

                case State.S_ShowMsgBox_Error:
                    if (!Guide.IsVisible)
                    {
                        Guide.BeginShowMessageBox(
                            Message.M003_Title,     // タイトル
                            string.Format(Message.M003_Txt, Global.mGamer.Gamertag),      // 説明文
                            new string[] { Message.Button_Ok },
                            0, MessageBoxIcon.Error, null, null);

                        state = State.S_WaitMsgBox_Error;
                    }
                    break;

                case State.S_WaitMsgBox_Error:
                    if (!Guide.IsVisible)
                    {
                        // The state stays here, so EXIT is requested every frame and SaveUpdate
                        // keeps returning true.
                        Global.nextSceneID = SceneID.EXIT;
                    }
                    break;

                case State.Finish:
                    return false;
            }
            return true;
        }

        private static void SaveWork()
        {
            // If mSaving is already set when the worker starts, it finishes without writing
            // anything.
            if (mSaving)
            {
                state = State.Finish;
                return;
            }

            if (mStorageDevice != null && mStorageDevice.IsConnected)
            {
                int lTime = Environment.TickCount;

                // Stays true during the write and the wait below, so IsSaving reports the whole
                // operation.
                mSaving = true;

                try
                {
                    using (StorageContainer c = mStorageDevice.OpenContainer(CONTAINER_NAME))
                    {
                        string fn = Path.Combine(c.Path, FILE_NAME);
                        // The old file is removed before a fresh one is created in its place.
                        File.Delete(fn);

                        using FileStream fs = File.Open(fn, FileMode.Create);
                        BinaryWriter bw = new BinaryWriter(fs);

                        SaveData.Save(bw);

                        fs.Close();
                    }

                    // Checked after the container closes, so a removal during the write is
                    // reported as StorageNotFound.
                    if (mStorageDevice.IsConnected == false)
                    {
                        throw new Exception();
                    }
                }
                catch
                {
                    // Cleared before the state change; otherwise a retry through the not-found
                    // path would reach the check at the top of SaveWork and finish without
                    // writing.
                    mSaving = false;

                    if (mStorageDevice.IsConnected == false)
                    {
                        state = State.S_ShowMsgBox_StorageNotFound;
                    }
                    else
                    {
                        state = State.S_ShowMsgBox_Error;
                    }
                    return;
                }

                // 余計に掛かる
                do
                {
                }
                while (Environment.TickCount - lTime < 1000);

                // Cleared before Finish, so IsSaving is already false when SaveUpdate returns
                // false.
                mSaving = false;

                state = State.Finish;
            }
            else
            {
                // The device went away after SaveBegin's check.
                state = State.S_ShowMsgBox_StorageNotFound;
            }
        }
    }
}
