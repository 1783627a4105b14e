/*
 * Immutable pair of one returned item and the raw IResponseType status it came with. The
 * constructor accepts any value, including null, for either argument, and both are exposed
 * read-only.
 */
using Melvivex.Shadow.Domain.Qb.XmlSchema;

namespace Melvivex.Shadow.Domain.Qb.Repositories
{
    public class QbResult<T>
    {
        readonly T _item;
        readonly IResponseType _responseStatus;

        public QbResult(T item, IResponseType status)
        {
            _item = item;
            _responseStatus = status;
        }

        public T Item
        {
            get { return _item; }
        }

        public IResponseType Status
        {
            get { return _responseStatus; }
        }
    }
}
