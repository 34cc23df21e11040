#!/usr/bin/perl
# A SOCKS4a server for the tests (dante has no SOCKS4a), on Debian's IO::Socket::Socks:
# CONNECT to the host name the client sends, then relays both ways.  usage: socks4a.pl PORT
use strict; use IO::Socket::INET; use IO::Select;
use IO::Socket::Socks qw(:constants);
$SIG{CHLD} = 'IGNORE';
my $server = IO::Socket::Socks->new(ProxyAddr => '127.0.0.1', ProxyPort => $ARGV[0], Listen => 10,
    SocksVersion => 4, SocksResolve => 1, ReuseAddr => 1) or die $IO::Socket::Socks::SOCKS_ERROR;
while (1) {
    my $client = $server->accept() or next;
    if (fork()) { close $client; next; }
    my ($cmd, $host, $port) = @{ $client->command() };
    my $target = $cmd == CMD_CONNECT ? IO::Socket::INET->new(PeerAddr => $host, PeerPort => $port) : undef;
    unless ($target) { $client->command_reply(REQUEST_FAILED, '0.0.0.0', 0); exit; }
    $client->command_reply(REQUEST_GRANTED, $target->peerhost, $target->peerport);
    my $sel = IO::Select->new($client, $target);
    while (my @ready = $sel->can_read) {
        for my $from (@ready) {
            my $to = $from == $client ? $target : $client;
            my $n = sysread($from, my $buf, 65536);
            exit unless $n;
            syswrite($to, $buf);
        }
    }
    exit;
}
