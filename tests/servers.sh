#!/bin/bash
# Starts the servers the tests use, on 127.0.0.1, with their files and pid files in folder $1:
# FTP (vsftpd) on 2221, SOCKS (dante) on 1080 (no auth) and 1081 (user/password),
# SOCKS4a (tests/socks4a.pl) on 1082, HTTP CONNECT (tinyproxy) on 8888 (no auth) and 8889 (Basic auth),
# the weather / IP look-up service stand-in (stubs/WeatherService) on 8765.
D=$1; mkdir -p "$D/ftp"; chmod 755 "$D"
# proxies are skipped for loopback names: the proxy tests name the FTP server by this alias
grep -q "ftp.lsp.test" /etc/hosts || echo "127.0.0.1 ftp.lsp.test" >> /etc/hosts
# the web-page item fetches its own address: that host is served on 127.0.0.1 by the test
grep -q "www.sina.com.cn" /etc/hosts || echo "127.0.0.1 www.sina.com.cn" >> /etc/hosts
# vsftpd logs in the system user ftptest (password test) into $D/ftp
# vsftpd changes into the user's home before local_root, so the home must exist
id ftptest >/dev/null 2>&1 || useradd -M -s /bin/bash ftptest; mkdir -p ~ftptest; echo ftptest:test | chpasswd
chmod 777 "$D/ftp"; mkdir -p "$D/empty"; chmod 755 "$D/empty"
cat > "$D/vsftpd.conf" <<CONF
listen=YES
listen_address=127.0.0.1
listen_port=2221
background=NO
anonymous_enable=NO
local_enable=YES
write_enable=YES
local_umask=000
chroot_local_user=YES
allow_writeable_chroot=YES
pasv_min_port=30000
pasv_max_port=30200
pasv_address=127.0.0.1
seccomp_sandbox=NO
check_shell=NO
secure_chroot_dir=$D/empty
pam_service_name=vsftpd
local_root=$D/ftp
xferlog_enable=YES
vsftpd_log_file=$D/ftp.log
CONF
/usr/sbin/vsftpd "$D/vsftpd.conf" > /dev/null 2>&1 & echo $! > "$D/ftp.pid"
# dante checks user/password against the system's users
id socksuser >/dev/null 2>&1 || { useradd -M -s /usr/sbin/nologin socksuser && echo socksuser:sockspass | chpasswd; } 2>/dev/null
for m in "1080 none" "1081 username"; do set -- $m
cat > "$D/danted$1.conf" <<CONF
logoutput: $D/danted$1.log
internal: 127.0.0.1 port = $1
external: 127.0.0.1
clientmethod: none
socksmethod: $2
user.privileged: root
user.unprivileged: nobody
client pass { from: 127.0.0.0/8 to: 0.0.0.0/0 }
socks pass {
  from: 127.0.0.0/8 to: 0.0.0.0/0
  command: connect bind bindreply
  log: connect
}
CONF
/usr/sbin/danted -f "$D/danted$1.conf" -p "$D/danted$1.pid" -D >/dev/null 2>&1
done
python3 "$(dirname "$0")/../stubs/WeatherService/weather_service.py" 8765 > "$D/weather.log" 2>&1 & echo $! > "$D/weather.pid"
perl "$(dirname "$0")/socks4a.pl" 1082 > "$D/socks4a.log" 2>&1 & echo $! > "$D/socks4a.pid"
for m in "8888" "8889 BasicAuth proxyuser proxypass"; do set -- $m; p=$1; shift
printf 'Port %s\nListen 127.0.0.1\nTimeout 60\nAllow 127.0.0.1\nPidFile "%s"\nLogFile "%s"\n%s\n' $p "$D/tinyproxy$p.pid" "$D/tinyproxy$p.log" "$*" > "$D/tinyproxy$p.conf"
tinyproxy -c "$D/tinyproxy$p.conf"
done
for i in $(seq 50); do (echo > /dev/tcp/127.0.0.1/2221) 2>/dev/null && break; sleep 0.1; done
