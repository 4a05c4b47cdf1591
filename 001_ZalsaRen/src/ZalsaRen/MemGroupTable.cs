/*
 * Maps a memory index to the row of MemoryChannelRange whose inclusive bounds contain it.
 */
namespace ZalsaRen
{
    internal class MemGroupTable
    {
        public readonly static int[,] MemoryChannelRange = new int[,] {
            {0, 18},
            {19, 38},
            {39, 58},
            {59, 78},
            {79, 98},
            {99, 116},           
        };

        /// <summary>
        /// Returns the first matching row, so 19 gives 1 and 99 gives 5. An index that falls in no
        /// row, such as 117, returns 6, the row count.
        /// </summary>
        public static int GetGroupNo(int idx)
        {
            int i = 0;
            
            for (i = 0; i < MemoryChannelRange.GetLength(0); i++)
            {
                if (MemoryChannelRange[i, 0] <= idx && idx <= MemoryChannelRange[i, 1])
                {
                    break;
                }
            }

            return i;
        }
    }
}
