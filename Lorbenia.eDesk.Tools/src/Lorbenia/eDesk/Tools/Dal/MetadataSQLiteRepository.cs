/*
 * Builds a query over stored message metadata, narrows it by whichever browse criteria are set,
 * and returns the matching rows as browse items. Each criterion that is set (a non-empty string or
 * a date with a value) adds one Where clause, so the filters combine with AND. With no criteria
 * set, every row is returned. The query runs only once, at the final ToList.
 */
using Lorbenia.eDeskReader.Shared.Dol;
using Lorbenia.eDeskReader.Shared.Managers;
using System;
using System.Collections.Generic;
using System.Linq;
using Lorbenia.eDesk.Tools.Dol;
using Lorbenia.eDesk.Tools.Inf;

namespace Lorbenia.eDesk.Tools.Dal
{
    public class MetadataSQLiteRepository: IMetadataRepository
    {
        /// <summary>
        /// A single context is created with the repository, and every call on this instance shares
        /// it.
        /// </summary>
        private EDeskReaderContext _dbContext = new EDeskReaderContext();

        public IList<BrowseMessageMetadataItem> ListMessageMetadata(BrowseMessagesCriteria criteria)
        {
            var q = _dbContext.Metadatas.AsQueryable();
            if(!string.IsNullOrEmpty(criteria.Class))
            {
                // "OTHER" is a pseudo-class. It matches rows whose class is neither of the two
                // listed, and both sides are upper-cased so the comparison ignores case.
                if(criteria.Class == "OTHER")
                {
                    q = q.Where(m => !new string[] { "EGOV_DOCUMENT".ToUpper(), "ED_DELIVERY_REPORT".ToUpper() }.Contains(m.Class.ToUpper()));
                }
                else
                {
                    q = q.Where(m => m.Class.ToUpper() == criteria.Class.ToUpper());
                }
            }

            if(!string.IsNullOrEmpty(criteria.Recipient))
            {
                q = q.Where(m => m.Recipient == criteria.Recipient);
            }

            if(!string.IsNullOrEmpty(criteria.CorrelationID))
            {
                q = q.Where(m => m.CorrelationID == criteria.CorrelationID);
            }

            if(criteria.DeliveredFrom.HasValue)
            {
                var datum = criteria.DeliveredFrom.Value;
                // Only whole seconds are removed, so milliseconds stay. For example, 10:15:42.500
                // becomes 10:15:00.500.
                datum = datum.AddSeconds(-datum.Second);

                // Both bounds of each date range are inclusive.
                q = q.Where(m => m.DeliveryDate >= datum);
            }
            if(criteria.DeliveredTo.HasValue)
            {
                var datum = criteria.DeliveredTo.Value;
                datum = datum.AddSeconds(-datum.Second);

                q = q.Where(m => m.DeliveryDate <= datum);
            }

            if (criteria.DownloadedFrom.HasValue)
            {
                var datum = criteria.DownloadedFrom.Value;
                datum = datum.AddSeconds(-datum.Second);

                q = q.Where(m => m.DownloadDate >= datum);
            }
            if (criteria.DownloadedTo.HasValue)
            {
                var datum = criteria.DownloadedTo.Value;
                datum = datum.AddSeconds(-datum.Second);

                q = q.Where(m => m.DownloadDate <= datum);
            }

            if(!string.IsNullOrEmpty(criteria.MessageID))
            {
                q = q.Where(m => m.MessageID == criteria.MessageID);
            }
            if(!string.IsNullOrEmpty(criteria.Subject))
            {
                // Subject matches any case-insensitive substring of Title.
                q = q.Where(m => m.Title.ToLower().Contains(criteria.Subject.ToLower()));
            }

            // The query executes here, and each matching row becomes one item with these fields.
            var result = q.Select(m => new BrowseMessageMetadataItem()
            {
                Class = m.Class,
                CorrelationID = m.CorrelationID,
                DeliveryDate = m.DeliveryDate,
                DownloadDate = m.DownloadDate,
                HeaderPath = m.HeaderPath,
                IdMessage = m.IdMessage,
                MessageID = m.MessageID,
                Recipient = m.Recipient,
                Title = m.Title,
                SenderSubjectID = m.SenderSubjectID,
                SenderFormattedName = m.SenderFormattedName
            }).ToList();

            return result;
        }
    }
}
