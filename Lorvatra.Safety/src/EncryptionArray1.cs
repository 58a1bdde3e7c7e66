/*
 * Holds a table of fixed-length byte buffers and three integer constants, with no methods of its
 * own, so all filling, reading and use of the buffers happens in code outside the class. Each
 * instance builds the table in its field initializer as a two-column rectangular array in which
 * every cell is a separately allocated byte array of EncryptDataLen bytes. The runtime zeroes new
 * arrays, so every buffer starts as all zero bytes and stays that way until a caller writes into
 * it. Instances share no state, because the table is an instance field and not a static one. The
 * class does not enforce any order of calls.
 */
namespace Lorvatra.Safety
{
    /// <summary>
    /// A plain public class with the compiler-supplied parameterless constructor. The field
    /// initializer runs as part of that constructor, so constructing an instance is the only step
    /// needed before the table can be used. Every construction allocates the whole table again: one
    /// rectangular outer array plus two inner buffers per row. Creating many instances multiplies
    /// that allocation accordingly.
    /// </summary>
    public class EncryptionArray1
    {
        /// <summary>
        /// A compile-time constant of 300 that nothing in this class reads. The row count of
        /// encryptionArray comes from how many rows its initializer lists, not from this value.
        /// Editing either one leaves the other unchanged, so any code that pairs them must keep
        /// them in step by hand. Because it is a const, assemblies that reference it copy 300 into
        /// their own compiled code and see a new value only after they are rebuilt.
        /// </summary>
        public const int GenerateCount = 300;
        /// <summary>
        /// The length in bytes of every inner buffer when the table is built. Each cell of the
        /// initializer uses it, so all cells start at exactly 16 bytes. A value of 0 would still
        /// compile and give empty buffers, and the compiler rejects a negative constant array size.
        /// The field can be reassigned after construction, so a cell may later hold an array of
        /// another length. Code that walks the table should therefore read each buffer's Length
        /// rather than rely on this constant.
        /// </summary>
        public const int EncryptDataLen = 16;
        /// <summary>
        /// An integer constant that is not referenced anywhere in this class, so its meaning comes
        /// only from the code that reads it. Like the other constants, it is copied into
        /// referencing assemblies at compile time, and a changed value reaches them only when they
        /// are rebuilt.
        /// </summary>
        public const int GenArrFeatureID = 1203;
        /// <summary>
        /// The table is indexed as encryptionArray[row, column]. The column is 0 or 1, since
        /// GetLength(1) is 2, and the row runs from 0 to GetLength(0) minus 1. Each cell holds its
        /// own 16-byte array, so writing into encryptionArray[0, 0] never changes
        /// encryptionArray[0, 1] or any other row. For example, encryptionArray[5, 1][15] is the
        /// last byte of the second buffer in the sixth row, while a column index of 2 throws
        /// IndexOutOfRangeException. The field is public and not readonly, so callers can replace
        /// single cells or the whole table. Loops should be bounded by GetLength and each buffer's
        /// Length.
        /// </summary>
        public byte[,][] encryptionArray = new byte[,][]{
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] },
{ new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }, { new byte[EncryptDataLen], new byte[EncryptDataLen] }
};




    }
}
