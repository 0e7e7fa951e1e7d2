/*
 * Extends BackgroundWorker with only a settable long BackId property.
 */
using System.ComponentModel;
using ixvatro.torvenex.domain.model.dto;

namespace ixvatro.torvenex.winform.component
{
    public class PelrafenBackgroundWorker : BackgroundWorker
    {
        public long BackId { get; set; }
    }
}
