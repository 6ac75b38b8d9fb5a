using System;
using System.Linq;
using Component.Mission;
using Component.UAV;

namespace GISView
{
    /// <summary>
    /// What the screens read of a transaction: the field it wrote or read (Id) and its value
    /// (Val), whether the aircraft confirmed it (IsFeedback), an error number (De, 0 when it
    /// succeeded), its progress for the log, and the action it runs on success (its Tag).
    /// </summary>
    public static class TransactBaseExtension
    {
        extension(TransactBase trans)
        {
            public uint Id => trans is TransactWriteField w ? w.FieldIds.FirstOrDefault()
                : trans is TransactReadField r ? r.FieldIds.FirstOrDefault() : 0;

            public bool IsFeedback => trans.TransactSucc;

            public AnyValue Val
            {
                get
                {
                    var value = trans is TransactWriteField w ? w.FieldVals.FirstOrDefault() : trans.AttachUav.UObjAdmin.GetValue(trans.Id);
                    return new AnyValue { FloatVal = value is IConvertible c ? c.ToSingle(null) : 0 };
                }
            }

            public int De => trans.TransactSucc ? 0 : 1;

            public ProgressType ProgressType => trans.State.Event == TransEvent.END ? ProgressType.ProgressDone : ProgressType.ProgressInfo;

            public TransactProgress Progress => new TransactProgress(trans);

            public void SuccessAct()
            {
                if (trans.TransactSucc)
                    (trans.Tag as Action)?.Invoke();
            }
        }
    }
}
