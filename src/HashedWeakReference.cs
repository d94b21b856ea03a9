using System;

namespace MasterOpc.Configurator
{
    /// <summary>
    /// WeakReference, имеющий хэш равный хэшу target-объекта. (хэш хранится в .hash, чтобы не вызывать Target.GetHashCode())
    /// Может использоваться к примеру как ключ в хэш таблицах.
    /// </summary>
    public class HashedWeakReference : WeakReference
    {
        /// <summary>
        /// Taken at construction, so the hash stays stable after the target is collected; a null
        /// target gives 0.
        /// </summary>
        int hash;

        public HashedWeakReference(object obj) : base(obj)
        {
            if (obj != null)
                hash = obj.GetHashCode();
        }

        /// <summary>
        /// Переопределен для использования WeakReference в хэше.
        /// </summary>
        /// <returns></returns>
        public override int GetHashCode()
        {
            return this.hash;
        }

        /// <summary>
        /// Переопределен для использования WeakReference в хэше.
        /// </summary>
        /// <param name="obj"></param>
        /// <returns></returns>
        public override bool Equals(object obj)
        {
            // A direct cast: comparing with a non-HashedWeakReference throws InvalidCastException,
            // and null throws NullReferenceException.
            HashedWeakReference other = (HashedWeakReference)obj;
            // ВНИМАНИЕ !!! Очень важно получить объект до нескольких проверок, 
            // иначе объект может исчезнуть между обращениями на этот.
            object target = this.Target;
            object otherTarget = other.Target;
            if( target != null && otherTarget != null)
            {
                return target.Equals(otherTarget);  
            }
            else
                if ( target != null || otherTarget != null)
            {
                // Если один исчез, то неважно что другой есть -- мы его не знаем...
                // Таким образом, получается странность вида 
                // refer1.Equals(refer2) && refer1.GetHashCode() != refer2.GetHashCode()
                // ПРИ ЭТОМ! refer1.Equals(refer1) && refer2.Equals(refer2)
                // Но думаю, что это устраивает.
                return false;
            }
            else
            {
                // Если равны, и target'ы неизвестны то ? equals(this, other) : false 
                return object.ReferenceEquals(this, obj);
            }
        }
    }
}
